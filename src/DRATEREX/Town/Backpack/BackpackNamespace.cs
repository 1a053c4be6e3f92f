// Imported by PetResortCakeOven.cs; nothing in it is used.
namespace DRATEREX.Town.Backpack
{
}
