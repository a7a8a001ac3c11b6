// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System;
using System.Collections.Generic;
using System.Linq;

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
        void SendAttachObject2(string moniker, string path);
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

        /// <summary>
        /// The object whose collection made this one (a flowsheet's operations: the flowsheet).
        /// </summary>
        public HysysObject Owner;

        public void SendAttachObject(string moniker, object attachObject)
        {
            Attached[moniker] = attachObject;
        }

        /// <summary>
        /// Attaches the object found by its path: keeps the path.
        /// </summary>
        public void SendAttachObject2(string moniker, string path)
        {
            Attached[moniker] = path;
        }

        public void SendBackDoorMessage(string message)
        {
            Messages.Add(message);
        }

        /// <summary>
        /// The objects attached under monikers that start with a prefix ending in a dot
        /// (":Stream.500.", ...) or at a moniker given whole (":Stream.500"), in the order they
        /// were attached.
        /// </summary>
        protected HysysCollection AttachedUnder(params string[] prefixes)
        {
            return new HysysCollection(Attached.Where(a => prefixes.Any(p => p.EndsWith(".") ? a.Key.StartsWith(p) : a.Key == p) && a.Value is HysysObject).Select(a => (HysysObject)a.Value).ToList());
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
