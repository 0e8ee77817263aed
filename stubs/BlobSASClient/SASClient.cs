// Stand-in for the blob-storage client Ixlavio.Global.BlobSASClient (the maker's cloud upload, not
// in the project). It does not reach any storage service: a blob is written under the temp folder,
// in a folder named after the storage host and container, at the blob's path.
using System.IO;

namespace Ixlavio.Global.BlobSASClient
{
    public class SASClient
    {
        private readonly string _ordner;

        public SASClient(string speicherHost, string sasDienst, string container)
        {
            _ordner = Path.Combine(Path.GetTempPath(), speicherHost, container);
        }

        public void UploadData(string blobPfad, byte[] daten)
        {
            var datei = Path.Combine(_ordner, blobPfad);
            Directory.CreateDirectory(Path.GetDirectoryName(datei));
            File.WriteAllBytes(datei, daten);
        }
    }
}
