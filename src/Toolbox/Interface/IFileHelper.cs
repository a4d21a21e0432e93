/*
 * Declares text storage keyed by file name, where each file is written or read as one whole
 * string, alongside existence checks, deletion and a parameterless GetFiles listing.
 */
using System.Collections.Generic;

namespace Toolbox.Interface
{
    public interface IFileHelper
    {
        bool Exists(string filename);
        void WriteText(string filename, string text);
        string ReadText(string filename);
        IEnumerable<string> GetFiles();
        void Delete(string filename);
    }
}
