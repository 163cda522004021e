namespace XlDiffLib.Tools
{
    /// <summary>
    /// Column number to its A1 letters: 1 is A, 26 is Z, 27 is AA.
    /// </summary>
    public static class A1ColumnName
    {
        public static string GetName(int column)
        {
            string name = "";
            while (column > 0)
            {
                column--;
                name = (char)('A' + column % 26) + name;
                column /= 26;
            }
            return name;
        }
    }
}
