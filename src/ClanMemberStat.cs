/// <summary>
/// One clan member's record, kept in UserPrefs.ClanMemberStat. Controller writes a dead member with
/// isAlive false and a living or revived one with isAlive true.
/// </summary>
public class ClanMemberStat
{
    public bool[] Flags;
    public string MemberID;

    public ClanMemberStat(bool first, bool second, bool isAlive, bool isMember, string MemberID)
    {
        Flags = new bool[] { first, second, isAlive, isMember };
        this.MemberID = MemberID;
    }
}
