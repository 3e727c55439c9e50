// Stand-in for the game world that the script host exposes as GTA.World: the entities, their motion
// frame by frame, explosions and cameras. Everything the game would show is printed as one line.
using System;
using System.Collections.Generic;
using System.Linq;
using GTA.Math;

namespace GTA
{
    public static class World
    {
        internal const float Gravity = 9.8f;
        internal const float Friction = 0.5f;
        internal const float LakeEdgeX = -60f;
        static readonly List<Entity> entities = new List<Entity>();
        static Camera renderingCamera;

        public static Prop CreateProp(Model model, Vector3 position, bool dynamic, bool placeOnGround) =>
            CreateProp(model, position, Vector3.Zero, dynamic, placeOnGround);

        public static Prop CreateProp(Model model, Vector3 position, Vector3 rotation, bool dynamic, bool placeOnGround)
        {
            Prop prop = new Prop(model, position, rotation);
            if (placeOnGround) prop.PlaceOnGround();
            return Add(prop);
        }

        /// <summary>Host side: puts a ped into the world.</summary>
        public static Ped CreatePed(Model model, Vector3 position, float heading) => Add(new Ped(model, position, heading));

        /// <summary>Host side: puts a vehicle into the world.</summary>
        public static Vehicle CreateVehicle(Model model, Vector3 position, float heading) => Add(new Vehicle(model, position, heading));

        public static Ped[] GetAllPeds() => entities.OfType<Ped>().ToArray();
        public static Vehicle[] GetAllVehicles() => entities.OfType<Vehicle>().ToArray();
        public static Prop[] GetAllProps() => entities.OfType<Prop>().ToArray();

        public static void AddExplosion(Vector3 position, ExplosionType type, float radius, float cameraShake, bool audible, bool invisible)
        {
            Console.WriteLine("Explosion " + type + " at " + position + ", radius " + radius);
        }

        public static Camera CreateCamera(Vector3 position, Vector3 rotation, float fov) => new Camera(rotation);

        /// <summary>The scripted camera that the view shows, or null for the game's own camera.</summary>
        public static Camera RenderingCamera
        {
            get { return renderingCamera; }
            set
            {
                if (value != renderingCamera) Console.WriteLine(value == null ? "View: gameplay camera" : "View: ball camera");
                renderingCamera = value;
            }
        }

        /// <summary>Host side: empties the world for a new start.</summary>
        public static void Clear()
        {
            entities.Clear();
            renderingCamera = null;
        }

        /// <summary>One frame: game time moves on and every unattached entity moves.</summary>
        internal static void Step()
        {
            Game.GameTime += Game.FrameTime;
            foreach (Entity entity in entities.ToArray()) entity.Move(Game.FrameTime / 1000f);
        }

        internal static void Remove(Entity entity) => entities.Remove(entity);

        static T Add<T>(T entity) where T : Entity
        {
            entities.Add(entity);
            Console.WriteLine("Created " + entity.Model + " at " + entity.Position);
            return entity;
        }
    }

    /// <summary>A scripted camera; nothing is rendered here, so it only has to be there to switch the view to.</summary>
    public sealed class Camera
    {
        internal Camera(Vector3 rotation)
        {
            Rotation = rotation;
        }

        public Vector3 Rotation { get; set; }

        public void AttachTo(Entity entity, Vector3 offset) { }

        public void Destroy() { }
    }

    public enum ExplosionType
    {
        Grenade, Bullet, Boat, Blimp, Molotov1, Flare, GasCanister2, SmokeG, SmokeGL, FireWork, Flame, Steam, WaterHydrant, Extinguisher, Blimp2
    }
}
