/*
 * Holds a user's identity, contact, tenant, status, photo and culture fields on top of
 * EntryResponse; userid is the only non-nullable reference field, so every other field may be left
 * unset.
 */
using Base.ViewModel.Entry;

namespace Membership.ViewModel.Models.Authentication;

public class CurrentUser : EntryResponse
{
    public string userid { get; set; }
    public UserType? UserType { get; set; }
    public string? name { get; set; }
    public string? username { get; set; }
    public string? email { get; set; }
    public string? sdid { get; set; }
    public string? locid { get; set; }
    public string? tenantid { get; set; }
    public int? code { get; set; }
    public byte[]? profilephoto { get; set; }
    public string? status { get; set; }
    public string? helpcustname { get; set; }
    public string? CultureCode { get; set; }
}

/// <summary>
/// Values take the default numbering Staff 0, User 1, TenantsAdmin 2, so reordering them changes
/// any stored or serialized numbers.
/// </summary>
public enum UserType
{
    Staff,
    User,
    TenantsAdmin
}
