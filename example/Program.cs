/*
 * Builds the scene, then reads standard input one line at a time and runs each line as a command
 * until input ends. Each command either runs frames, feeds one frame of mouse or key input, or
 * reaches a named object's component by reflection to call a method, set a member or print one. A
 * failing line prints its error and the loop goes on to the next. PlayerPrefs are written once,
 * after the last line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The start: builds the scene, then runs the game from commands on standard input, one a line.</summary>
public static class Program
{
    private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Main()
    {
        // Without the invariant culture, float.Parse and Convert.ChangeType would read "0.5"
        // wrongly on machines whose locale uses a decimal comma, and printed numbers would change
        // with the locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Build();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                // Reflection's Invoke wraps an exception thrown inside the called method in a
                // TargetInvocationException, so the inner message is the one the game raised.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        // The engine saves PlayerPrefs when the app quits.
        PlayerPrefs.Save();
    }

    /// wait SECONDS | mouse down|move|up X Y | key KEY | call OBJECT COMPONENT.METHOD [ARG]
    /// | set OBJECT COMPONENT.MEMBER VALUE | get OBJECT COMPONENT.MEMBER
    public static void Execute(string line)
    {
        // Runs of spaces collapse, and an empty line gives an empty array, which FirstOrDefault
        // turns into the null case.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                Engine.Run(float.Parse(w[1]));
                break;
            case "mouse":
                Engine.Mouse(w[1], float.Parse(w[2]), float.Parse(w[3]));
                break;
            case "key":
                Engine.Key(Enum.Parse<KeyCode>(w[1]));
                break;
            case "call":
            case "set":
            case "get":
                string[] path = w[2].Split('.');
                // The object is the first one in Engine.objects with that name, so prefabs cannot
                // be reached. The component is matched by its type's short name. If either is
                // missing, First throws, and Main reports the error.
                object target = Engine.objects.First(g => g.name == w[1]).components.First(c => c.GetType().Name == path[0]);
                // Every segment between the component and the last one steps into a member. For
                // "GameState.a.b", the value of a becomes the target, and b is called, set or read
                // on it.
                for (int i = 1; i < path.Length - 1; i++)
                {
                    target = Get(target, Member(target, path[i]));
                }
                string last = path[path.Length - 1];
                if (w[0] == "call")
                {
                    MethodInfo method = target.GetType().GetMethod(last, Flags);
                    // Every parameter is parsed from the same word, w[3]. A method with no
                    // parameters ignores it.
                    method.Invoke(target, method.GetParameters().Select(p => Parse(p.ParameterType, w[3])).ToArray());
                }
                else if (w[0] == "set")
                {
                    MemberInfo member = Member(target, last);
                    Set(target, member, Parse(member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType, w[3]));
                }
                else
                {
                    Console.WriteLine(Show(Get(target, Member(target, last))));
                }
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
    }

    /// A field or property, private ones too, as the inspector reaches them.
    public static MemberInfo Member(object target, string name)
    {
        // DeclaredOnly on each level finds private members of base classes, which a single
        // GetMember on the derived type leaves out. Starting at the runtime type lets a derived
        // member hide a base one of the same name.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MemberInfo member = t.GetMember(name, Flags | BindingFlags.DeclaredOnly).FirstOrDefault();
            if (member != null)
            {
                return member;
            }
        }
        throw new ArgumentException("no member " + name);
    }

    public static void Set(object target, MemberInfo member, object value)
    {
        if (member is FieldInfo f)
        {
            f.SetValue(target, value);
        }
        else
        {
            ((PropertyInfo)member).SetValue(target, value);
        }
    }

    private static object Get(object target, MemberInfo member) => member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);

    /// <summary>
    /// Enum names match in any case, so "red" gives RED. Other types go through Convert.ChangeType,
    /// which throws for types that are not IConvertible, such as Vector3.
    /// </summary>
    private static object Parse(Type type, string text) => type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type);

    /// <summary>
    /// Unity objects print as their names and arrays print element by element, so a component or
    /// material array reads as names rather than type names.
    /// </summary>
    private static string Show(object value) => value is UnityEngine.Object o ? o.name
        : value is Array a ? "[" + string.Join(", ", a.Cast<object>().Select(Show)) + "]"
        : value?.ToString() ?? "null";
}
