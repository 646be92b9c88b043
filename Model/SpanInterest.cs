namespace Model
{
    /// <summary>The span-interest threshold the job string gives by number; its members are named nowhere.</summary>
    public enum SpanInterest
    {
    }
}
