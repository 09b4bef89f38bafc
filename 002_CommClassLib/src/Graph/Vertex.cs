/*
 * A graph node with an identifier, a caption, a role, a type and subtype, its group memberships,
 * attached edges, description lines, a status, a value, a UI control and an arbitrary tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommClassLib.Graph
{
	public class Vertex
	{
		public List<Pair> pairs;
		public String ID;
		public String caption;
		public RoleVertex_t role;
		public VertexTypes_t type;
		public VertexSubTypes_t subtype;
		public List<int> groups;
		public UserControl visual_control;
		public List<String> Description;
		public byte Status;
		public int Value;

		public Object Tag;
		/// <summary>
		/// Starts with no edges, an empty description and a single group, and leaves caption, role
		/// and control unset.
		/// </summary>
		public Vertex(String _ID, VertexTypes_t _type, VertexSubTypes_t _subtype, int _group)
		{
			ID = _ID;
			subtype = _subtype;
			type = _type;
			pairs = new List<Pair>();
			pairs.Clear();
			groups = new List<int>();
			Description = new List<String>();

			groups.Clear();
			groups.Add(_group);
			this.Tag = null;
		}
		/// <summary>
		/// Stores the caller's description list itself rather than a copy, so later changes to that
		/// list show here. Passing null leaves Description null.
		/// </summary>
		public Vertex(String _ID, VertexTypes_t _type, VertexSubTypes_t _subtype, int _group,List<String> _txt_strings, Object _tag)
		{
			ID = _ID;
			subtype = _subtype;
			type = _type;
			pairs = new List<Pair>();
			pairs.Clear();
			groups = new List<int>();
			this.Description = _txt_strings;
			this.Tag = _tag;

			groups.Clear();
			groups.Add(_group);
		}
	}
}
