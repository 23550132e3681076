// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredInt (Anti-Cheat Toolkit): an int kept
// as it is (nothing is obscured), converting to and from int both ways; JSON reads and writes it
// as a plain number.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [JsonConverter(typeof(ObscuredInt.NumberConverter))]
    public struct ObscuredInt
    {
        /// <summary>
        /// The library's struct keeps an encrypted value beside a decoy and can report memory
        /// tampering; this one stores the int alone and detects nothing.
        /// </summary>
        private int value;

        private ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.value;
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.value + 1);
        }

        public static ObscuredInt operator --(ObscuredInt input)
        {
            return new ObscuredInt(input.value - 1);
        }

        public override string ToString()
        {
            return value.ToString();
        }

        internal sealed class NumberConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(ObscuredInt);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((ObscuredInt)value).value);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return new ObscuredInt();
                }
                return new ObscuredInt(Convert.ToInt32(reader.Value, CultureInfo.InvariantCulture));
            }
        }
    }
}
