/*
 * Pairs a channel name with an ArrayList of communication categories whose element type is not
 * enforced. The caller's list is kept by reference, so later changes to it show through
 * ChannelCommCategoryArray.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace Norvatec.DeviceDtm.CDSDtm
{
    [ComVisible(false)]
    public class ChannelDescriptor
    {
        private ArrayList m_ChannelCommCategoryArray;
        private string m_ChannelName = "";

        public ChannelDescriptor(string channelname, ArrayList channelcommcategoryarray)
        {
            m_ChannelName = channelname;
            m_ChannelCommCategoryArray = channelcommcategoryarray;

            // A null list becomes empty, so callers can iterate the categories without a null
            // check.
            if (m_ChannelCommCategoryArray == null)
            {
                m_ChannelCommCategoryArray = new ArrayList();
            }
        }

        public string ChannelName
        {
            get { return m_ChannelName; }
        }

        public ArrayList ChannelCommCategoryArray
        {
            get { return m_ChannelCommCategoryArray; }
        }
    }
}
