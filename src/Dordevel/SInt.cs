namespace Dordevel
{
    /// <summary>
    /// Holds a balance as a plain int.
    /// </summary>
    public class SInt
    {
        public SInt(int value)
        {
            Value = value;
        }

        public int Value { get; set; }
    }
}
