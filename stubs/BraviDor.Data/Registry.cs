// Stand-in for the BraviDor.Data library, which no package registry serves: only the member that
// the client calls, naming the client's local data folder.
using System;
using System.IO;

namespace BraviDor.Data
{
    public static class Registry
    {
        public static string GetLocalPath()
        {
            string localPath = Environment.GetEnvironmentVariable("BRAVIDOR_LOCAL_PATH");
            if (!string.IsNullOrEmpty(localPath))
            {
                return localPath;
            }
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BraviDor");
        }
    }
}
