/* Stand-in for the Windows sound device (winmm.dll) that NAudio's WaveOutEvent opens. Built into
   libwinmm.so beside each program and test assembly that loads NAudio. It takes the audio as a device
   would, marks each written buffer done at once so playback runs to its end, and prints one line when
   a sound is opened. */
#include <stdint.h>
#include <stdio.h>

typedef struct {
    char *data;
    uint32_t length, recorded;
    uintptr_t user;
    uint32_t flags, loops;
    void *next;
    uintptr_t reserved;
} WaveHeader;

typedef struct __attribute__((packed)) {
    uint16_t tag, channels;
    uint32_t samples_per_second, bytes_per_second;
    uint16_t block_align, bits_per_sample, extra_size;
} WaveFormat;

enum { DONE = 0x01, PREPARED = 0x02, IN_QUEUE = 0x10 };

static uintptr_t opened;

uint32_t waveOutOpen(uintptr_t *device, uintptr_t device_id, const WaveFormat *format, uintptr_t callback, uintptr_t instance, uint32_t flags)
{
    *device = ++opened;
    printf("Sound device: playing %u Hz, %u channels, %u bits\n", format->samples_per_second, format->channels, format->bits_per_sample);
    fflush(stdout);
    return 0;
}

uint32_t waveOutPrepareHeader(uintptr_t device, WaveHeader *header, uint32_t size)
{
    header->flags |= PREPARED;
    return 0;
}

uint32_t waveOutUnprepareHeader(uintptr_t device, WaveHeader *header, uint32_t size)
{
    header->flags &= ~PREPARED;
    return 0;
}

uint32_t waveOutWrite(uintptr_t device, WaveHeader *header, uint32_t size)
{
    header->flags = (header->flags & ~IN_QUEUE) | DONE;
    return 0;
}

uint32_t waveOutReset(uintptr_t device) { return 0; }

uint32_t waveOutClose(uintptr_t device) { return 0; }
