/*
 * Starts PDFPrinter.exe as a separate process against a three-page A4 PDF made fresh for each test
 * in a temporary folder. It then reads the PNG pages written under GSPRINT_OUT or the file written
 * under PDFCONV_OUT. Printed lists one printer's page files in sorted order. Landscape tells the
 * orientation of a page from its PNG header. The exception-list test runs in a separate AppDomain
 * based on the bin folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using PDFPrinter;
using Xunit;

/// <summary>
/// PDFPrinter.exe runs as its callers start it (Form_CloudApp: msgParameter + path + \"), from the test's bin folder,
/// where the build puts the gsprint.exe and pdfconv.exe stand-ins; each test reads what they rendered.
/// </summary>
public class PDFPrinterTests : IDisposable
{
    static readonly string Bin = Path.GetDirectoryName(typeof(GsPrinter).Assembly.Location);
    readonly string dir = Path.Combine(Path.GetTempPath(), "pdfprinter-" + Guid.NewGuid().ToString("N"));
    readonly string pdf;

    public PDFPrinterTests()
    {
        Directory.CreateDirectory(dir);
        pdf = Path.Combine(dir, "job.pdf");
        // Ghostscript draws the page number, 1 to 3, on each of three A4 pages.
        Process.Start(new ProcessStartInfo("gs", "-q -dBATCH -dNOPAUSE -sDEVICE=pdfwrite -sPAPERSIZE=a4 -o " + pdf
            + " -c \"1 1 3 {/Helvetica findfont 40 scalefont setfont 100 400 moveto 3 string cvs show showpage} for\"") { UseShellExecute = false }).WaitForExit();
    }

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>Starts PDFPrinter.exe with msgParameter + path + \" (a ' in msgParameter stands for \").</summary>
    Process Start(string msgParameter)
    {
        // Each ' becomes \" and the path is closed with \". For example, "-printer 'Office' '"
        // gives -printer \"Office\" \"<pdf>\".
        var si = new ProcessStartInfo(Path.Combine(Bin, "PDFPrinter.exe"), msgParameter.Replace("'", "\\\"") + pdf + "\\\"") { UseShellExecute = false };
        si.EnvironmentVariables["GSPRINT_OUT"] = Path.Combine(dir, "gsprint");
        si.EnvironmentVariables["PDFCONV_OUT"] = Path.Combine(dir, "pdfconv");
        return Process.Start(si);
    }

    /// <summary>
    /// Fails the test if PDFPrinter.exe does not exit within 60 s.
    /// </summary>
    void Run(string msgParameter) => Assert.True(Start(msgParameter).WaitForExit(60000));

    string[] Printed(string printer) => Directory.GetFiles(Path.Combine(dir, "gsprint", printer)).Select(Path.GetFileName).OrderBy(f => f).ToArray();

    static bool Landscape(string png)
    {
        byte[] b = File.ReadAllBytes(png);
        // In a PNG, bytes 16–19 hold the width and bytes 20–23 the height, both big-endian. A
        // landscape page is wider than it is high.
        return (b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19]) > (b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
    }

    [Fact]
    public void GsprintJob_PrintsEveryPageOnTheNamedPrinter()
    {
        Run("-printer 'Office' -colour '");
        // Without -complex, the range is "1-end" and all three pages come out portrait.
        Assert.Equal(new[] { "job_1-end_portrait_01.png", "job_1-end_portrait_02.png", "job_1-end_portrait_03.png" }, Printed("Office"));
    }

    [Fact]
    public void PdfconvJob_ConvertsTheFile()
    {
        Run("-velvolin '");
        string ps = Path.Combine(dir, "pdfconv", "job.ps");
        // Polls up to 100 × 200 ms, about 20 s, for a non-empty output file.
        for (int i = 0; i < 100 && !(File.Exists(ps) && new FileInfo(ps).Length > 0); i++) Thread.Sleep(200); // pdfconv is not waited on
        Assert.StartsWith("%!PS", File.ReadAllText(ps));
        // A conversion job must not print anything.
        Assert.False(Directory.Exists(Path.Combine(dir, "gsprint")));
    }

    [Fact]
    public void ComplexJob_PrintsEachRangeInItsOrientation()
    {
        // Page 1 is printed portrait (p) and pages 2–3 landscape (L). Each range is numbered from
        // 01 in its own file names.
        Run("-complex {1~1:p,2~3:L} -printer 'Office' '");
        Assert.Equal(new[] { "job_1-1_portrait_01.png", "job_2-3_landscape_01.png", "job_2-3_landscape_02.png" }, Printed("Office"));
        Assert.Equal(new[] { false, true, true }, Printed("Office").Select(f => Landscape(Path.Combine(dir, "gsprint", "Office", f))));
    }

    [Fact]
    public void NoprinterJob_PrintsOnTheDefaultPrinterWhenNoneIsFound()
    {
        Run("-noprinter '");
        // -noprinter sends all three pages to the "default" printer folder.
        Assert.Equal(3, Printed("default").Length);
    }

    [Fact]
    public void Print_WaitsUntilTheFileEndsWithEOF()
    {
        byte[] whole = File.ReadAllBytes(pdf);
        // The first 200 bytes lack the PDF's end marker. The full file is written back only after
        // 2.5 s, and all three pages must still print.
        File.WriteAllBytes(pdf, whole.Take(200).ToArray());
        Process p = Start("-printer 'Office' '");
        Thread.Sleep(2500);
        File.WriteAllBytes(pdf, whole);
        Assert.True(p.WaitForExit(60000));
        Assert.Equal(3, Printed("Office").Length);
    }

    [Fact]
    public void PrinterListedInExceptionPrinterTxt_IsMatchedWithoutCase()
    {
        string list = Path.Combine(Bin, "ExceptionPrinter.txt");
        File.WriteAllLines(list, new[] { "Office Laser", "Z" });
        AppDomain d = AppDomain.CreateDomain("bin", null, new AppDomainSetup { ApplicationBase = Bin }); // the program reads the list beside itself
        try
        {
            d.DoCallBack(MatchPrinters);
            // The three checks return their results as one space-separated string.
            Assert.Equal("True False True", d.GetData("listed"));
        }
        finally { AppDomain.Unload(d); File.Delete(list); }
    }

    static void MatchPrinters()
    {
        MethodInfo name = typeof(GsPrinter).GetMethod("GetPrinterName", BindingFlags.NonPublic | BindingFlags.Instance);
        // GetPrinterName is private and reads the quoted name after -printer. The name is
        // lowercased before lookup, so "OFFICE laser" must match the listed "Office Laser", and
        // "z" must match "Z".
        Func<string, bool> listed = a => new ExceptionPrinter().Contains(((string)name.Invoke(new GsPrinter(), new object[] { a })).ToLower());
        // The result is passed back through SetData because this static callback runs in the other
        // AppDomain.
        AppDomain.CurrentDomain.SetData("listed", listed(" -printer \"OFFICE laser\" \"/t/a.pdf\"") + " " + listed(" -printer \"Other\" \"/t/a.pdf\"") + " " + listed(" -printer \"z\" \"/t/a.pdf\""));
    }
}
