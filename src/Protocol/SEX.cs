namespace Protocol
{
    /// <summary>
    /// A role's sex as the server stores it and as the role icons are numbered: 0 male, 1 female.
    /// </summary>
    public enum SEX
    {
        SEX_MALE = 0,
        SEX_FEMALE = 1,
    }
}
