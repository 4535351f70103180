namespace DranoNo.Functions
{
    /// <summary>
    /// Integer argument or result of a function (an index or a length).
    /// </summary>
    public class Int
    {
        private int value;

        public Int(int value) { this.value = value; }

        public int Value { get { return value; } }
    }
}
