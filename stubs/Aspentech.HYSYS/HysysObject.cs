// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System;
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// The back door of every simulator object: attachments and variables by moniker.
    /// </summary>
    public interface BackDoor
    {
        void SendAttachObject(string moniker, object attachObject);
        BackDoorVariable get_BackDoorVariable(string moniker);
        BackDoorVariable get_BackDoorTextVariable(string moniker);
        void SendBackDoorMessage(string message);
    }

    /// <summary>
    /// A variable found by its moniker.
    /// </summary>
    public class BackDoorVariable
    {
        public object Variable { get; set; }
    }

    /// <summary>
    /// Base of the stand-in's objects: a name, the type code it was made with, what was attached
    /// to it and the variables asked for, by moniker.
    /// </summary>
    public class HysysObject : BackDoor
    {
        public string name { get; set; }
        public string TypeName { get; set; }
        public Dictionary<string, object> Attached = new Dictionary<string, object>();
        public Dictionary<string, Variable> Variables = new Dictionary<string, Variable>();
        public List<string> Messages = new List<string>();

        public void SendBackDoorMessage(string message)
        {
            Messages.Add(message);
        }

        public void SendAttachObject(string moniker, object attachObject)
        {
            Attached[moniker] = attachObject;
        }

        public BackDoorVariable get_BackDoorVariable(string moniker)
        {
            return new BackDoorVariable { Variable = GetVariable(moniker) };
        }

        public BackDoorVariable get_BackDoorTextVariable(string moniker)
        {
            return get_BackDoorVariable(moniker);
        }

        /// <summary>
        /// The variable of that moniker, made unknown on first use.
        /// </summary>
        public Variable GetVariable(string moniker)
        {
            Variable v;
            if (!Variables.TryGetValue(moniker, out v))
            {
                v = new Variable();
                Variables[moniker] = v;
            }
            return v;
        }
    }
}
