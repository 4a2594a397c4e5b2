namespace MVPClassLib.General
{
    public static class Util
    {
        /// <summary>
        /// Text that is not a number gives 0.
        /// </summary>
        public static int String2Int(string strValue)
        {
            int intValue;
            int.TryParse(strValue, out intValue);
            return intValue;
        }
    }
}
