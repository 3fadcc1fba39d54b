/*
 * Kind of self-extracting program: a console or a WinForms application.
 */
namespace Ionic.Zip
{
    public enum SelfExtractorFlavor
    {
        ConsoleApplication,
        WinFormsApplication,
    }
}
