namespace Feature
{
    /// <summary>
    /// The program creates one at start; it has no members yet.
    /// </summary>
    public class Class1
    {
    }
}
