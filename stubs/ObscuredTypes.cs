// A small working replacement of the anti-cheat library's obscured types
// (CodeStage.AntiCheat.ObscuredTypes): each value is kept in memory XOR-encrypted under a random key
// of its own and is given back in plain when read. Encrypt is its own inverse: encrypting an
// encrypted value again with the same key gives the plain value back.
using System;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        private int key;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            key = Random.Shared.Next();
            hiddenValue = Encrypt(value, key);
        }

        public static int Encrypt(int value, int key)
        {
            return value ^ key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return Encrypt(value.hiddenValue, value.key); }
        public static ObscuredInt operator ++(ObscuredInt value) { return (int)value + 1; }

        public override string ToString() { return ((int)this).ToString(); }
        public string ToString(string format) { return ((int)this).ToString(format); }
    }

    public struct ObscuredLong
    {
        private long key;
        private long hiddenValue;

        private ObscuredLong(long value)
        {
            key = Random.Shared.NextInt64();
            hiddenValue = Encrypt(value, key);
        }

        public static long Encrypt(long value, long key)
        {
            return value ^ key;
        }

        public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
        public static implicit operator long(ObscuredLong value) { return Encrypt(value.hiddenValue, value.key); }

        public override string ToString() { return ((long)this).ToString(); }
        public string ToString(string format) { return ((long)this).ToString(format); }
    }

    public class ObscuredString
    {
        private readonly char key;
        private readonly char[] hiddenValue;

        private ObscuredString(string value)
        {
            key = (char)Random.Shared.Next(1, char.MaxValue);
            hiddenValue = value.Select(c => (char)(c ^ key)).ToArray();
        }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value?.ToString(); }

        public override string ToString() { return new string(hiddenValue.Select(c => (char)(c ^ key)).ToArray()); }
    }
}
