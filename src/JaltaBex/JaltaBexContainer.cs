using System.Collections.Generic;

namespace JaltaBex
{
	public class JaltaBexContainer : JaltaBexNode
	{
		// The live list, in the order added; a later child draws on top.
		public List<JaltaBexNode> children {
			get { return nodes; }
		}

		public void addChild (JaltaBexNode node)
		{
			attach (node);
		}

		public JaltaBexNode getChildByName (string name)
		{
			return nodes.Find (n => n.name == name);
		}

		public void removeAllChildren (bool bCleanup = true)
		{
			foreach (JaltaBexNode node in nodes.ToArray ()) {
				node.removeFromParent (bCleanup);
			}
		}
	}
}
