/*
 * Declares a parameterless callback delegate that signals completion of an operation.
 */
namespace DxfConversion
{
    internal delegate void CompletionCallback();
}
