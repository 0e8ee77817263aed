/*
 * View model of a position, handed to the new-position command.
 */
namespace IsokorbKST.ViewModels;

public class PositionViewModel : ViewModelBasis
{
}
