/*
 * Describes one channel: its name, the category strings it supports and whether it is a backplane,
 * all fixed at construction.
 */
using System.Collections.Generic;

namespace FSHeadDtm
{
	/// <summary>
	/// Class describing properties of communication channels.
	/// </summary>
	/// <exclude/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ChannelDescriptor
	{
		private string m_ChannelName = "";
		private List<string> m_channelCommCategories;
		private bool m_IsBackplane;

		public ChannelDescriptor(string channelname, List<string> channelcommcategoryarray, bool isbackplane)
		{
			this.m_ChannelName = channelname;
			// The list is kept as the same object the caller passed, not a copy, so later changes
			// by the caller show through ChannelCommCategories.
			this.m_channelCommCategories = channelcommcategoryarray;
			// A null list becomes an empty one, so ChannelCommCategories never returns null.
			if (this.m_channelCommCategories == null)
			{
				this.m_channelCommCategories = new List<string>();
			}
			this.m_IsBackplane = isbackplane;
		}

		public string ChannelName
		{
			get { return this.m_ChannelName; }
		}

		public List<string> ChannelCommCategories
		{
			get { return this.m_channelCommCategories; }
		}

		public bool IsBackplane
		{
			get { return this.m_IsBackplane; }
		}
	}
}
