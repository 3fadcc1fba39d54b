/*
 * Internal command abstraction: Execute runs it and returns an untyped object result.
 */
namespace Infinario.Commands
{
    internal interface Command
    {
        object Execute();
    }
}
