using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GTA;

namespace ArmorKit.Example
{
    /// <summary>
    /// Does the script host's part: creates the scripts of ArmorKit.dll in the assembly's type
    /// order, then reads commands from standard input. "tick [N]" runs N frames, "key Keys down|up"
    /// queues a keyboard event, and every other line goes to the stand-in's command reader. The
    /// working directory is the game folder that holds scripts/.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var scripts = new List<Script>();
            foreach (Type type in Assembly.Load("ArmorKit").GetTypes().Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract))
            {
                try
                {
                    scripts.Add((Script)Activator.CreateInstance(type));
                }
                catch (TargetInvocationException e)
                {
                    Host.Print("script " + type.Name + " failed to start: " + e.InnerException);
                }
            }
            Host.Print("started " + string.Join(", ", scripts.Select(s => s.GetType().Name)));

            var keys = new Queue<KeyValuePair<KeyEventArgs, bool>>();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0 && words[0] == "tick")
                {
                    for (int frame = words.Length > 1 ? int.Parse(words[1]) : 1; frame > 0; frame--)
                    {
                        Host.BeginFrame();
                        while (keys.Count > 0)
                        {
                            var key = keys.Dequeue();
                            scripts.ForEach(script => script.RaiseKey(key.Key, key.Value));
                        }
                        // The real host aborts a script that throws; the others go on.
                        foreach (Script script in scripts.ToList())
                        {
                            try
                            {
                                script.RaiseTick();
                            }
                            catch (Exception e)
                            {
                                Host.Print("script " + script.GetType().Name + " aborted: " + e);
                                scripts.Remove(script);
                            }
                        }
                        Host.EndFrame();
                    }
                }
                else if (words.Length == 3 && words[0] == "key")
                    keys.Enqueue(new KeyValuePair<KeyEventArgs, bool>(new KeyEventArgs((Keys)Enum.Parse(typeof(Keys), words[1], true)), words[2] == "down"));
                else
                    Host.Execute(line);
            }
        }
    }
}
