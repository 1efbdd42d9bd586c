/*
 * Pairs a string key with any serializable value so both travel as one message.
 */
using System;

namespace MEdiaSpaceCore
{
    [Serializable]
    public class ValuePacket
    {
        public string key;
        public object value;

        public ValuePacket(string key, object value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
