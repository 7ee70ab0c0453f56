/*
 * Exposes a parameter's current value; the struct constraint limits it to value types.
 */
namespace SolsaTra.V1.ChannelParameter
{
    public interface IBaseValueChannelParameter<TValue> where TValue : struct
    {
        TValue CurrentValue { get; set; }
    }
}
