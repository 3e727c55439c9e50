// Stand-in for the script host's native calls (GTA.Native): the eight natives the golf script uses,
// done on the stand-in world.
using System;
using GTA.Math;

namespace GTA.Native
{
    /// <summary>
    /// These are plain numbers from 1, not the game's native hashes. Call treats any other value as
    /// doing nothing and returns default.
    /// </summary>
    public enum Hash : ulong
    {
        APPLY_FORCE_TO_ENTITY = 1,
        APPLY_FORCE_TO_ENTITY_CENTER_OF_MASS,
        ATTACH_ENTITY_TO_ENTITY,
        DELETE_ENTITY,
        GET_ENTITY_MODEL,
        GET_ENTITY_TYPE,
        GET_MODEL_DIMENSIONS,
        SET_PED_TO_RAGDOLL,
    }

    public class InputArgument
    {
        internal object Value;

        internal InputArgument(object value)
        {
            Value = value;
        }

        public static implicit operator InputArgument(int value) => new InputArgument(value);
        public static implicit operator InputArgument(float value) => new InputArgument(value);
        public static implicit operator InputArgument(bool value) => new InputArgument(value);
        public static implicit operator InputArgument(Entity value) => new InputArgument(value);

        internal float Float => Convert.ToSingle(Value);
        internal bool Bool => Convert.ToBoolean(Value);
    }

    public class OutputArgument : InputArgument
    {
        public OutputArgument() : base(null) { }

        public T GetResult<T>() => (T)Value;
    }

    public static class Function
    {
        public static void Call(Hash hash, params InputArgument[] arguments) => Call<object>(hash, arguments);

        public static T Call<T>(Hash hash, params InputArgument[] arguments)
        {
            Entity entity = arguments[0].Value as Entity;
            switch (hash)
            {
                case Hash.APPLY_FORCE_TO_ENTITY_CENTER_OF_MASS:
                    Push(entity, arguments, 6);
                    break;
                case Hash.APPLY_FORCE_TO_ENTITY:
                    Push(entity, arguments, 9);
                    break;
                case Hash.ATTACH_ENTITY_TO_ENTITY:
                    entity.AttachTo((Entity)arguments[1].Value, new Vector3(arguments[3].Float, arguments[4].Float, arguments[5].Float),
                        new Vector3(arguments[6].Float, arguments[7].Float, arguments[8].Float));
                    break;
                case Hash.DELETE_ENTITY:
                    entity.Delete();
                    break;
                case Hash.GET_ENTITY_MODEL:
                    return (T)(object)(Hash)unchecked((uint)entity.Model.Hash);
                case Hash.GET_ENTITY_TYPE:
                    return (T)(object)(entity is Ped ? 1 : entity is Vehicle ? 2 : 3);
                case Hash.GET_MODEL_DIMENSIONS:
                    Vector3 minimum, maximum;
                    new Model((int)arguments[0].Value).GetDimensions(out minimum, out maximum);
                    arguments[1].Value = minimum;
                    arguments[2].Value = maximum;
                    break;
                case Hash.SET_PED_TO_RAGDOLL:
                    Console.WriteLine(entity.Model + " ragdolls for " + arguments[1].Value + " ms, type " + arguments[3].Value);
                    break;
            }
            return default(T);
        }

        /// <summary>A force in the entity's own axes when the call marks the direction relative; unit mass, so it adds to the velocity.</summary>
        static void Push(Entity entity, InputArgument[] arguments, int relativeFlag)
        {
            // The force type and, for APPLY_FORCE_TO_ENTITY, the offset and bone arguments are
            // ignored; the vector goes into the velocity unscaled.
            Vector3 force = new Vector3(arguments[2].Float, arguments[3].Float, arguments[4].Float);
            entity.ApplyForce(arguments[relativeFlag].Bool ? entity.Turn(force) : force);
        }
    }
}
