// Stand-in: the original reads hidden strings from a table that the source does not hold.
// There is no table here; nothing is decoded and no text stands in for the hidden strings.
namespace App.Packaging
{
    public static class StringTable
    {
        public static string ReadString(int id)
        {
            return string.Empty;
        }
    }
}
