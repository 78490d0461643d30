using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

/// <summary>
/// Runs a test body in an AssemblyLoadContext of its own, so that the game's statics (its
/// singletons, the engine stand-in's scene and frame loop) start new for each test, as at a
/// new start of the game. The body must capture no local variables.
/// </summary>
public static class Fresh
{
    public static void Run(Action body)
    {
        Context context = new Context();
        try
        {
            Type type = context.LoadFromAssemblyPath(typeof(Fresh).Assembly.Location).GetType(body.Method.DeclaringType.FullName);
            MethodInfo method = type.GetMethod(body.Method.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type, true), null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
    }

    class Context : AssemblyLoadContext
    {
        public Context() : base(true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name.StartsWith("xunit") || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
        }
    }
}
