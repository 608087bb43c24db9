namespace MasterScript
{
    /// <summary>
    /// An int that wraps into 0..count-1 on every set, so -1 with count 3 becomes 2 and 3 becomes 0.
    /// </summary>
    public class CircleInt
    {
        private int value;
        private readonly int count;

        public CircleInt(int value, int count)
        {
            this.count = count;
            Value = value;
        }

        public int Value
        {
            get { return value; }
            set { this.value = (value % count + count) % count; }
        }
    }
}
