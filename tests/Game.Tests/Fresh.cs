using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

// Each test builds a whole game: run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body in an AssemblyLoadContext of its own, so that the game's statics (its
/// singletons, the engine stand-in's scene and frame loop) start new for each test, as at a
/// new start of the game. The body must capture no local variables: it takes a string instead.
/// </summary>
public static class Fresh
{
    public static void Run(Action body)
    {
        Run(body.Method, null);
    }

    public static void Run(string arg, Action<string> body)
    {
        Run(body.Method, new object[] { arg });
    }

    static void Run(MethodInfo body, object[] args)
    {
        Context context = new Context();
        try
        {
            Type type = context.LoadFromAssemblyPath(typeof(Fresh).Assembly.Location).GetType(body.DeclaringType.FullName);
            MethodInfo method = type.GetMethod(body.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type, true), args);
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
