/*
 * Base for tree nodes that can be cut: it keeps a cut flag, shows cut nodes in grey, and requires
 * subclasses to implement Delete.
 */
using System.Drawing;

namespace GARRALIA.DataInterchangeUI.Editor
{
    internal abstract class CutableNodeBase : NodeBase
    {
        private bool _cut = false;

        public abstract void Delete();

        public bool IsCut
        {
            get { return _cut; }
            set 
            { 
                _cut = value;
                ForeColor = _cut ? Color.Gray : Color.Black;
            }
        }
    }
}
