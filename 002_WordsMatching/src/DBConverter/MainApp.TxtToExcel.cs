using System;

namespace DBConverter
{
    internal partial class MainApp
    {
        public static void ConvertTxtToExcel(string txtpath, string xlspath, string familyname)
        {
            throw new NotImplementedException();
        }
    }
}
