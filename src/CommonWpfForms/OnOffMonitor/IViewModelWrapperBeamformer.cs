/*
 * Exposes two read-only TruOnOffStateViewModel instances, one for each beamformer property.
 */
namespace Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor
{
    public interface IViewModelWrapperBeamformer
    {
        TruOnOffStateViewModel ViewModelBeamformer1 { get; }
        TruOnOffStateViewModel ViewModelBeamformer2 { get; }
    }
}
