// Stand-in for the in-game command console: registers [CommandHandler] methods and runs typed command lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Opencoding.CommandHandlerSystem
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandHandlerAttribute : Attribute
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public static class CommandHandlers
    {
        static readonly Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

        public static void RegisterCommandHandlers(Type type)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                CommandHandlerAttribute attribute = method.GetCustomAttribute<CommandHandlerAttribute>();
                if (attribute != null)
                    commands[attribute.Name ?? method.Name] = method;
            }
        }

        // Stand-in only: runs one line `Name arg ...` ("quoted args" may hold spaces); false (and an error log) when it cannot.
        public static bool RunCommand(string line)
        {
            List<string> words = new List<string>();
            foreach (Match match in Regex.Matches(line ?? "", "\"([^\"]*)\"|(\\S+)"))
                words.Add(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value);
            MethodInfo method;
            if (words.Count == 0 || !commands.TryGetValue(words[0], out method))
            {
                UnityEngine.Debug.LogError("Unknown command: " + line);
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length != words.Count - 1)
            {
                UnityEngine.Debug.LogError(string.Format("Command {0} takes {1} argument(s)", words[0], parameters.Length));
                return false;
            }
            object[] args = new object[parameters.Length];
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    Type type = parameters[i].ParameterType;
                    args[i] = type.IsEnum ? Enum.Parse(type, words[i + 1], true) : Convert.ChangeType(words[i + 1], type, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                UnityEngine.Debug.LogError(string.Format("Wrong argument for command {0}: {1}", words[0], e.Message));
                return false;
            }
            try
            {
                method.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                UnityEngine.Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
