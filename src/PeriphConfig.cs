/*
 * Plain data record pairing a peripheral ID and type with note strings.
 */
using System;
using System.Collections.Generic;

namespace AlveLix
{
    public class PeriphConfig
    {
        public UInt32 pid;
        public int ptype;
        public List<string> notes = new List<string>();
    }
}
