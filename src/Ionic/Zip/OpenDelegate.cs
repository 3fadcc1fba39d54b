/*
 * Delegate that returns a Stream for the given entry name.
 */
using System;
using System.IO;

namespace Ionic.Zip
{
    public delegate Stream OpenDelegate(String entryName);

}
