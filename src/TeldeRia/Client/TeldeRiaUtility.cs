using ScriptRuntime;

namespace TeldeRia.Client
{
}
