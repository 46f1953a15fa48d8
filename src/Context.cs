/*
 * Resolves named variables for expression evaluation. Numbers and strings come first from the
 * supplied dictionary and otherwise from GameConfigure, by parsing the name as a GameConfigureKey,
 * so a name found in neither place throws from Enum.Parse. Array lookups read string arrays from
 * the dictionary or build the special Characters list, and give an empty string on any failure.
 */
using SyneRix.Config;
using SyneRix.Data;
using SyneRix.Evaluator;
using SyneRix.Properties;
using SyneRix.Scenario;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyneRix
{
    public class Context : IContext
    {
        private readonly IDictionary<string, object> values;
        public Context(IDictionary<string, object> values)
        {
            this.values = values;
        }

        /// <summary>
        /// Each access builds a fresh context with an empty dictionary, so every lookup falls
        /// through to GameConfigure.
        /// </summary>
        public static Context Default => new Context(new Dictionary<string, object>());

        public int ResolveNumberVariable(string name)
        {
            if (values.ContainsKey(name))
            {
                return Convert.ToInt32(values[name]);
            }
            return GameConfigure.GetIntValue((GameConfigureKey)Enum.Parse(typeof(GameConfigureKey), name));
        }

        public string ResolveStringArray(string name, int index)
        {
            if (values.ContainsKey(name) && values[name].GetType().IsArray && typeof(string).IsAssignableFrom(values[name].GetType().GetElementType()))
            {
                try
                {
                    // An out-of-range index throws here and is caught below, giving an empty
                    // string.
                    return (values[name] as string[])?[index];
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            else if (name == "Characters")
            {
                try
                {
                    int varCount = GameConfigure.GetIntValue(GameConfigureKey.VarCount);
                    // Reserved indices count down from ushort.MaxValue: the top value means no
                    // character, and the VarCount slots below it name variables. For example, with
                    // VarCount 3, index 65534 gives Var0 and 65532 gives Var2.
                    if (index == ushort.MaxValue)
                    {
                        return Resources.Display_Item_None;
                    }
                    else if (Settings.Default.AddVariableToCharList && index >= ushort.MaxValue - varCount)
                    {
                        return $"Var{ushort.MaxValue - 1 - index}";
                    }
                    else return Program.GameData.Characters?.Select((CharacterData character) => character.Name).ToArray()[index];
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public string ResolveStringVariable(string name)
        {
            if (values.ContainsKey(name))
            {
                return values[name].ToString();
            }
            return GameConfigure.GetValue((GameConfigureKey)Enum.Parse(typeof(GameConfigureKey), name));
        }
    }
}
