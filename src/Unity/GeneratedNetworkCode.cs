/*
 * Serializes float arrays for UNet messages as a UInt16 count followed by each element, with the
 * reader mirroring the writer so the pair round-trips.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
namespace Unity
{
    public class GeneratedNetworkCode
    {
        /// <summary>
        /// Reads a UInt16 count followed by that many floats, matching the writer below.
        /// </summary>
        public static float[] _ReadArraySingle_None(NetworkReader reader) {
            int num = reader.ReadUInt16();
            // A count of zero, which is also what the writer sends for a null array, comes back as
            // an empty array, never null.
            if ((num == 0)) {
                return new float[0];
            }
            float[] buffer = new float[num];
            for (int i = 0; (i < num); i = (i + 1)) {
                buffer[i] = reader.ReadSingle();
            }
            return buffer;
        }
        
        public static void _WriteArraySingle_None(NetworkWriter writer, float[] value) {
            if ((value == null)) {
                writer.Write(((UInt16)(0)));
                return;
            }
            UInt16 num = ((UInt16)(value.Length));
            writer.Write(num);
            for (UInt16 i = 0; (i < value.Length); i++) {
                writer.Write(value[i]);
            }
        }
    }
}
