/*
 * Holds the materials used for avatar and flag rendering, assigned in the inspector, and exposes
 * them read-only through the interface properties. The fields are public as well as serialized, so
 * other code can also read or assign them directly, and each property returns whatever its field
 * holds at that moment. Nothing here chooses among them.
 */
using PirateKings.Assets.Scripts.Managers;
using UnityEngine;

public class AvatarMaterialContainer : MonoBehaviour, IAvatarMaterialContainer
{
    /// <summary>
    /// Each material is null until it is assigned in the inspector or in code.
    /// </summary>
    [SerializeField] public Material _regularMaterial;
    [SerializeField] public Material _facebookMaterial;
    [SerializeField] public Material _myPirateAvatarIconsMaterial;
    [SerializeField] public Material _myPirateAvatarFlagsMaterial;
    [SerializeField] public Material _myPirateAvatarFlagMaterial;
    [SerializeField] public Material _myPirateAvatarFaceMaterial;
    [SerializeField] public Material _nonFriendFacebookMaterial;
    [SerializeField] public Material _adminMaterial;
    [SerializeField] public Material _regularFlagMaterial;
    [SerializeField] public Material _adminFlagMaterial;

    public Material RegularMaterial => _regularMaterial;

    public Material FacebookMaterial => _facebookMaterial;

    public Material MyPirateAvatarIconsMaterial => _myPirateAvatarIconsMaterial;

    public Material MyPirateAvatarFlagsMaterial => _myPirateAvatarFlagsMaterial;

    public Material MyPirateAvatarFlagMaterial => _myPirateAvatarFlagMaterial;

    public Material MyPirateAvatarFaceMaterial => _myPirateAvatarFaceMaterial;

    public Material NonFriendFacebookMaterial => _nonFriendFacebookMaterial;
    public Material AdminMaterial => _adminMaterial;

    public Material RegularFlagMaterial => _regularFlagMaterial;

    public Material AdminFlagMaterial => _adminFlagMaterial;
}
