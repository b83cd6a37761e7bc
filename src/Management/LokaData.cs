/*
 * Holds one record as a public value type of six string fields, including an id and a character
 * field.
 */
using System;

namespace Selnotor.Harvest.Management
{
    public struct LokaData
    {
        public String id;

        public String en;
        public String de;
        public String fr;
        public String ru;

        public String character;
    }
}
