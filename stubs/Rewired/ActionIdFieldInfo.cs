// Stand-in for Rewired's ActionIdFieldInfo attribute (Rewired.Dev), written for this project from
// the game's calls: it marks the action ids in RewiredConsts, with named arguments.
using System;

namespace Rewired.Dev {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfo : Attribute {
        public string categoryName;
        public string friendlyName;
    }
}
