using System.Collections.Generic;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;

namespace FSHeadDtm
{
    /// <summary>
    /// class that represents a channel description
    /// </summary>
    [ComVisible(false)]
    public class ChannelDescriptor
    {
        private List<string> m_channelCommCategories;
        private string m_ChannelName="";
        private bool m_IsBackplane;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="channelname"></param>
        /// <param name="channelcommcategoryarray"></param>
        /// <param name="isbackplane"></param>
        public ChannelDescriptor(string channelname,List<string> channelcommcategoryarray,bool isbackplane)
        {
            m_ChannelName = channelname;
            m_channelCommCategories = channelcommcategoryarray;
            if (m_channelCommCategories == null)
            {
                m_channelCommCategories = new List<string>();
            }
            m_IsBackplane=isbackplane;
        }

        /// <summary>
        /// getter on the channel name
        /// </summary>
        public string ChannelName
        {
            get
            {
                return m_ChannelName;
            }
        }

        /// <summary>
        /// list of string containing guid as protocol category like cip, cipio,etc...
        /// </summary>
        public List<string> ChannelCommCategories
        {
            get
            {
                return m_channelCommCategories;
            }
        }

        /// <summary>
        /// getter on backplane bool
        /// </summary>
        public bool IsBackplane
        {
            get
            {
                return m_IsBackplane;
            }
        }
    }
}
