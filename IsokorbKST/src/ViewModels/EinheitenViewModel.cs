/*
 * Hands the unit labels of the EinheitenModel to the views and the report: length, force and
 * moment, each in the model's current unit system.
 */
using IsokorbKST.Models.Einheiten;

namespace IsokorbKST.ViewModels;

public class EinheitenViewModel : ViewModelBasis
{
    private readonly EinheitenModel _einheitenModel;

    public EinheitenViewModel(EinheitenModel einheitenModel)
    {
        _einheitenModel = einheitenModel;
    }

    public Einheit Laenge => _einheitenModel.Liste[0];

    public Einheit Kraft => _einheitenModel.Liste[2];

    public Einheit Moment => _einheitenModel.Liste[3];
}
