/*
 * Delegate receiving an entry name and a Stream, returning nothing.
 */
using System;
using System.IO;

namespace Ionic.Zip
{
    public delegate void WriteDelegate(String entryName, Stream stream);
}
