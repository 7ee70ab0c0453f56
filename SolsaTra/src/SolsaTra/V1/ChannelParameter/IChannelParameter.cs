/*
 * Shared channel parameter contract: a read-only name, config-page display settings, a mandatory
 * flag and property change notification.
 */
using System.ComponentModel;

namespace SolsaTra.V1.ChannelParameter
{
    public interface IChannelParameter : INotifyPropertyChanged
    {
        bool Mandatory { get; set; }

        string Name { get; }

        string StyleOnConfigPage { get; set; }

        bool VisibleOnConfigPage { get; set; }
    }
}
