/// <summary>
/// Lists which user profile field is edited: gender, constellation or age.
/// </summary>
public enum UserInfoEditType
{
    Gender,
    Constellation,
    Age
}
