// Stand-in for the script host's entities (GTA.Entity, Ped, Vehicle, Prop), their models and blips,
// living in the stand-in world of World.cs. Rotation is in degrees: X pitch, Y roll, Z heading.
using System;
using System.Collections.Generic;
using GTA.Math;

namespace GTA
{
    public abstract class Entity
    {
        Vector3 position;
        Vector3 rotation;
        Vector3 velocity;
        Entity parent;
        Vector3 attachOffset;
        Vector3 attachRotation;
        bool deleted;

        protected Entity(Model model, Vector3 position, Vector3 rotation)
        {
            Model = model;
            this.position = position;
            this.rotation = rotation;
        }

        public Model Model { get; }
        public Blip CurrentBlip { get; private set; }

        public Vector3 Position
        {
            get { return parent == null ? position : parent.Position + parent.Turn(attachOffset); }
            set { position = value; }
        }

        public Vector3 Rotation
        {
            get { return parent == null ? rotation : parent.Rotation + attachRotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// Read-only here, unlike the library's settable Velocity. A deleted entity reads zero, and
        /// an attached one reads its parent's velocity.
        /// </summary>
        public Vector3 Velocity => deleted ? Vector3.Zero : parent == null ? velocity : parent.Velocity;

        public Vector3 ForwardVector => Turn(new Vector3(0f, 1f, 0f));
        public Vector3 RightVector => Turn(new Vector3(1f, 0f, 0f));
        public Vector3 UpVector => Turn(new Vector3(0f, 0f, 1f));

        /// <summary>Height of the entity's origin above the ground, which lies at height 0.</summary>
        public float HeightAboveGround => Position.Z;

        /// <summary>The lake covers the ground west of X = -60.</summary>
        public bool IsInWater => !deleted && Position.X < World.LakeEdgeX && LowestPoint <= 0.01f;

        /// <summary>
        /// Bottom of the model's box. A golf ball, whose Minimum.Z is -0.02, resting at Z 0.02 has
        /// a lowest point of 0, which IsInWater and Move both treat as touching the ground.
        /// </summary>
        float LowestPoint => Position.Z + Model.Minimum.Z;

        public bool Exists() => !deleted;

        public void Delete()
        {
            if (deleted) return;
            Console.WriteLine("Deleted " + Model + " at " + Position);
            deleted = true;
            World.Remove(this);
        }

        public bool IsInArea(Vector3 minBounds, Vector3 maxBounds)
        {
            Vector3 p = Position;
            return !deleted && p.X >= minBounds.X && p.X <= maxBounds.X && p.Y >= minBounds.Y && p.Y <= maxBounds.Y && p.Z >= minBounds.Z && p.Z <= maxBounds.Z;
        }

        /// <summary>Pushes the entity along a world direction; the world has unit masses, so the force adds to the velocity.</summary>
        public void ApplyForce(Vector3 direction)
        {
            if (!deleted) velocity += direction;
        }

        public Blip AddBlip()
        {
            CurrentBlip = new Blip();
            return CurrentBlip;
        }

        /// <summary>Turns a vector from the entity's own axes into world axes: roll about Y, then pitch about X, then heading about Z.</summary>
        internal Vector3 Turn(Vector3 local)
        {
            Vector3 r = Rotation * (float)(System.Math.PI / 180.0);
            double cos = System.Math.Cos(r.Y), sin = System.Math.Sin(r.Y);
            Vector3 v = new Vector3((float)(local.X * cos + local.Z * sin), local.Y, (float)(-local.X * sin + local.Z * cos));
            cos = System.Math.Cos(r.X); sin = System.Math.Sin(r.X);
            v = new Vector3(v.X, (float)(v.Y * cos - v.Z * sin), (float)(v.Y * sin + v.Z * cos));
            cos = System.Math.Cos(r.Z); sin = System.Math.Sin(r.Z);
            return new Vector3((float)(v.X * cos - v.Y * sin), (float)(v.X * sin + v.Y * cos), v.Z);
        }

        internal void AttachTo(Entity entity, Vector3 offset, Vector3 rotationOffset)
        {
            parent = entity;
            attachOffset = offset;
            attachRotation = rotationOffset;
            velocity = Vector3.Zero;
        }

        internal void PlaceOnGround() => position.Z = -Model.Minimum.Z;

        /// <summary>One frame of motion: velocity, gravity, the ground at height 0 and rolling friction.</summary>
        internal void Move(float seconds)
        {
            bool airborne = LowestPoint > 0f;
            if (parent != null || (velocity == Vector3.Zero && !airborne)) return;
            velocity.Z -= World.Gravity * seconds;
            position += velocity * seconds;
            if (LowestPoint <= 0f)
            {
                PlaceOnGround();
                if (airborne && position.X < World.LakeEdgeX) Console.WriteLine(Model + " splashes into the lake at " + position);
                velocity.Z = 0f;
                float speed = (float)System.Math.Sqrt(velocity.X * velocity.X + velocity.Y * velocity.Y);
                float slower = System.Math.Max(0f, speed - World.Friction * seconds);
                velocity = speed > 0f ? new Vector3(velocity.X * slower / speed, velocity.Y * slower / speed, 0f) : Vector3.Zero;
                if (velocity == Vector3.Zero) Console.WriteLine(Model + " came to rest at " + position);
            }
        }
    }

    public sealed class Ped : Entity
    {
        internal Ped(Model model, Vector3 position, float heading) : base(model, position, new Vector3(0f, 0f, heading))
        {
            Task = new Tasks(this);
        }

        public Tasks Task { get; }
        int health = 200;

        public Gender Gender
        {
            get
            {
                // The library asks the game whether the ped is male. Here only the
                // FreemodeFemale01 model is female, every other model is male, and each read
                // prints a line.
                Gender gender = Model == new Model(PedHash.FreemodeFemale01) ? Gender.Female : Gender.Male;
                Console.WriteLine(Model + " is " + gender);
                return gender;
            }
        }

        public void ApplyDamage(int damageAmount)
        {
            health -= damageAmount;
            Console.WriteLine(Model + " takes " + damageAmount + " damage, health " + health);
        }

        /// <summary>
        /// Gives back the bone id itself, where the game's GET_PED_BONE_INDEX returns a separate
        /// index into the ped's skeleton.
        /// </summary>
        public int GetBoneIndex(Bone boneId)
        {
            Console.WriteLine(Model + " bone " + boneId);
            return (int)boneId;
        }
    }

    public sealed class Vehicle : Entity
    {
        internal Vehicle(Model model, Vector3 position, float heading) : base(model, position, new Vector3(0f, 0f, heading)) { }
    }

    public sealed class Prop : Entity
    {
        internal Prop(Model model, Vector3 position, Vector3 rotation) : base(model, position, rotation) { }
    }

    /// <summary>A ped's tasks: each prints what the ped is told to do.</summary>
    public sealed class Tasks
    {
        readonly Ped ped;

        internal Tasks(Ped ped)
        {
            this.ped = ped;
        }

        public void PlayAnimation(string animDict, string animName)
        {
            Console.WriteLine(ped.Model + " plays " + animDict + "/" + animName);
        }

        /// <summary>
        /// The speed, duration and playbackRate arguments are ignored and no animation plays;
        /// lastAnimation only adds "(held)" to the printed line.
        /// </summary>
        public void PlayAnimation(string animDict, string animName, float speed, int duration, bool lastAnimation, float playbackRate)
        {
            Console.WriteLine(ped.Model + " plays " + animDict + "/" + animName + (lastAnimation ? " (held)" : ""));
        }

        public void ClearAll()
        {
            Console.WriteLine(ped.Model + " clears its tasks");
        }

        public void FightAgainst(Ped target)
        {
            Console.WriteLine(ped.Model + " fights " + target.Model);
        }
    }

    public sealed class Blip
    {
        public BlipColor Color { get; set; }
        public float Scale { get; set; } = 1f;
    }

    public enum BlipColor { White = 0, Red = 1 }

    public enum Gender { Male, Female }

    public enum Bone { PH_R_Hand = 28422 }

    /// <summary>
    /// These are small numbers here, not the name hashes the library's PedHash holds, so new
    /// Model("franklin") and new Model(PedHash.Franklin) compare unequal.
    /// </summary>
    public enum PedHash { FreemodeFemale01 = 1, FreemodeMale01, Michael, Franklin, Trevor }

    /// <summary>A model, known by its hash. Sizes come from a small table; every other model gets one default box.</summary>
    public struct Model : IEquatable<Model>
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        /// <summary>
        /// Models missing from the table below get this 0.5 m box, where the game reports each
        /// model's own bounds.
        /// </summary>
        static readonly Vector3[] defaultSize = { new Vector3(-0.25f, -0.25f, 0f), new Vector3(0.25f, 0.25f, 0.5f) };
        static readonly Dictionary<string, Vector3[]> sizes = new Dictionary<string, Vector3[]>(StringComparer.OrdinalIgnoreCase);

        static Model()
        {
            foreach (string ball in new[] { "prop_golf_ball", "prop_golf_ball_p2", "prop_golf_ball_p3", "prop_golf_ball_p4" })
                sizes[ball] = new[] { new Vector3(-0.02f, -0.02f, -0.02f), new Vector3(0.02f, 0.02f, 0.02f) };
            foreach (string ped in Enum.GetNames(typeof(PedHash)))
                sizes[ped] = new[] { new Vector3(-0.3f, -0.3f, -1f), new Vector3(0.3f, 0.3f, 0.8f) };
            sizes["prop_golfflag"] = new[] { new Vector3(-0.1f, -0.1f, 0f), new Vector3(0.1f, 0.1f, 2.2f) };
            sizes["ng_proc_sodacup_lid"] = new[] { new Vector3(-0.05f, -0.05f, 0f), new Vector3(0.05f, 0.05f, 0.01f) };
            sizes["prop_roadcone02a"] = new[] { new Vector3(-0.2f, -0.2f, 0f), new Vector3(0.2f, 0.2f, 0.7f) };
            sizes["blista"] = new[] { new Vector3(-1f, -2.4f, -0.5f), new Vector3(1f, 2.4f, 1f) };
        }

        internal Model(int hash)
        {
            Hash = hash;
        }

        public Model(string name) : this(HashOf(name))
        {
            names[Hash] = name;
        }

        public Model(PedHash hash) : this((int)hash)
        {
            names[Hash] = hash.ToString();
        }

        internal int Hash { get; }

        public static implicit operator Model(string name) => new Model(name);
        public static implicit operator Model(PedHash hash) => new Model(hash);
        public static bool operator ==(Model left, Model right) => left.Hash == right.Hash;
        public static bool operator !=(Model left, Model right) => left.Hash != right.Hash;

        internal Vector3 Minimum => Size[0];

        string Name
        {
            get
            {
                string name;
                names.TryGetValue(Hash, out name);
                return name;
            }
        }

        Vector3[] Size
        {
            get
            {
                string name = Name;
                Vector3[] size;
                return name != null && sizes.TryGetValue(name, out size) ? size : defaultSize;
            }
        }

        public void GetDimensions(out Vector3 minimum, out Vector3 maximum)
        {
            minimum = Size[0];
            maximum = Size[1];
        }

        /// <summary>The one-at-a-time hash of the lower-case name, the way the game names its models.</summary>
        static int HashOf(string name)
        {
            uint hash = 0;
            foreach (char c in name.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            return unchecked((int)hash);
        }

        public bool Equals(Model other) => Hash == other.Hash;
        public override bool Equals(object obj) => obj is Model other && Equals(other);
        public override int GetHashCode() => Hash;

        public override string ToString() => Name ?? "model " + Hash;
    }
}
