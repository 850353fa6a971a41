using System.IO;
using System.Text;
using SetStart;
using Xunit;

namespace Tests
{
    public class SetStartTests
    {
        private static string MakeFile(string tail, int padding)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes(new string('x', padding) + tail));
            return path;
        }

        [Fact]
        public void CheckFileReadsThePackageTagInTheLast31Bytes()
        {
            Assert.Equal(2, FirstProgress.CheckFile(MakeFile("DALRAVIA Driver Setup", 500)));
            Assert.Equal(1, FirstProgress.CheckFile(MakeFile("dalravia driver wizard", 500)));
            Assert.Equal(-1, FirstProgress.CheckFile(MakeFile("some other program", 500)));
            // The tag must end within the last 31 bytes.
            Assert.Equal(-1, FirstProgress.CheckFile(MakeFile("DALRAVIA Driver Setup" + new string(' ', 20), 500)));
            // Shorter than the tail read: the seek is negative and the file counts as untagged.
            Assert.Equal(-1, FirstProgress.CheckFile(MakeFile("DALRAVIA Driver Setup", 0)));
            Assert.Equal(-1, FirstProgress.CheckFile(Path.Combine(Path.GetTempPath(), "no-such-file.bin")));
        }
    }
}
