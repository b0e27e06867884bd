// Stand-in of Java's java.io.File as Xamarin.Android binds it: a path.
namespace Java.IO
{
    public class File
    {
        public File(string path) => AbsolutePath = path;

        public string AbsolutePath { get; }
    }
}
