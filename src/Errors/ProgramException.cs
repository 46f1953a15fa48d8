/*
 * Builds exception messages that list named argument values under the main text, one "Name =
 * Value" line per argument.
 */
using System;

namespace SyneRix.Errors
{
    class ProgramExceptionArg
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public ProgramExceptionArg(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public override string ToString()
        {
            return $"{Name} = {Value}";
        }
    }

    class ProgramException : Exception
    {
        /// <summary>
        /// With args (x, 1) and (y, 2) the message is msg, a newline, "x = 1", a newline and "y =
        /// 2"; with no args it is msg alone, with no trailing newline.
        /// </summary>
        public ProgramException(string msg, Exception innerException, params ProgramExceptionArg[] args) : 
            base(msg + (args.Length > 0 ? "\n" : "") +
                string.Join<ProgramExceptionArg>("\n", args), innerException)
        {

        }
    }
}
