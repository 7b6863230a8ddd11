// Stand-in for the NativeShare plug-in: there is no share sheet, so Share prints what would be shared.
using System;
using System.Collections.Generic;
using System.IO;

public class NativeShare
{
    readonly List<string> files = new List<string>();
    string subject = "", text = "";

    public NativeShare AddFile(string filePath) { files.Add(filePath); return this; }
    public NativeShare SetSubject(string value) { subject = value; return this; }
    public NativeShare SetText(string value) { text = value; return this; }

    public void Share()
    {
        Console.WriteLine("[share] subject: " + subject);
        Console.WriteLine("[share] text: " + text);
        foreach (var f in files) Console.WriteLine("[share] file: " + f + " (" + new FileInfo(f).Length + " bytes)");
    }
}
