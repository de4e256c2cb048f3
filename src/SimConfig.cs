/*
 * Plain data records: a start/end range with a file name, and a button's state, next state, label
 * and file name.
 */
namespace AlveLix
{
    public class SimConfig
    {
        public int start;
        public int end;
        public string fname;
    }

    public class SimButtonConfig
    {
        public int state;
        public int newstate;
        public string label;
        public string fname;
    }
}
