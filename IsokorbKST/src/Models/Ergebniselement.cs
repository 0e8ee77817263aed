/*
 * One entry of the model's result collection for the result grid.
 */
namespace IsokorbKST.Models;

public class Ergebniselement
{
}
