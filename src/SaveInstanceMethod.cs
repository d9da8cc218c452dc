/*
 * Declares an enum of three named cases: ToFile, AsEmpty and Error.
 */
namespace Defiance
{
    public enum SaveInstanceMethod
    {
        ToFile,
        AsEmpty,
        Error
    }
}
