/*
 * Runs VirtualPrinter.PrintStart end to end against a one-page PDF. The PDF is made with
 * Ghostscript in a temporary root that stands in for the drive. The printed pages appear under
 * GSPRINT_OUT, and the test polls for them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zalvinor.Quamevel.Library;

/// <summary>
/// VirtualPrinter prints through the program's own print path: PDFPrinter.exe at {drive}:\MelraliaBizon\DUZONiPLUS\Virtualprinter,
/// which the file APIs resolve under the current folder on Linux; the test puts the built PDFPrinter (and its gsprint stand-in) there.
/// </summary>
public class VirtualPrinterTests
{
    [Fact]
    public void PrintStartPrintsTheFileThroughPDFPrinter()
    {
        string bin = Path.GetDirectoryName(typeof(VirtualPrinterTests).Assembly.Location);
        string root = Path.Combine(Path.GetTempPath(), "virtualprinter-" + Guid.NewGuid().ToString("N"));
        // "C:" is an ordinary folder name here. With the current folder set to root, the program's
        // drive path lands in this tree.
        string printerDir = Path.Combine(root, "C:", "MelraliaBizon", "DUZONiPLUS", "Virtualprinter");
        Directory.CreateDirectory(printerDir);
        // Copies PDFPrinter.exe and its companion files, gsprint.exe, and the System.* assemblies
        // PDFPrinter.exe needs beside it.
        foreach (string f in Directory.GetFiles(bin).Where(f => Path.GetFileName(f).StartsWith("PDFPrinter.exe") || f.EndsWith("gsprint.exe") || Path.GetFileName(f).StartsWith("System.")))
            File.Copy(f, Path.Combine(printerDir, Path.GetFileName(f)));
        string pdf = Path.Combine(root, "job.pdf");
        Process.Start(new ProcessStartInfo("gs", "-q -dBATCH -dNOPAUSE -sDEVICE=pdfwrite -o " + pdf + " -c showpage") { UseShellExecute = false }).WaitForExit();
        string cwd = Environment.CurrentDirectory;
        // Set process-wide, so the processes PrintStart starts inherit it and write their pages
        // under root/out.
        Environment.SetEnvironmentVariable("GSPRINT_OUT", Path.Combine(root, "out"));
        try
        {
            Environment.CurrentDirectory = root;
            new VirtualPrinter { filepath = pdf }.PrintStart();
        }
        finally
        {
            // Restored in finally so that a failing PrintStart does not leave later tests in the
            // temporary folder.
            Environment.CurrentDirectory = cwd;
        }
        string printed = Path.Combine(root, "out", "default");
        // Polls up to 300 × 200 ms, about 60 s, because printing continues after PrintStart
        // returns.
        for (int i = 0; i < 300 && !(Directory.Exists(printed) && Directory.GetFiles(printed).Length > 0); i++) Thread.Sleep(200);
        Assert.Equal(new[] { "job_1-end_portrait_01.png" }, Directory.GetFiles(printed).Select(Path.GetFileName));
        Directory.Delete(root, true);
    }
}
