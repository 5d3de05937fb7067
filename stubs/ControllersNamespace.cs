// Stand-in for the ControllersNamespace that OptionContent imports but never uses: one empty placeholder type; written for this project.
namespace ControllersNamespace
{
	internal static class Placeholder { }
}
