// Answers to team-work applications and invitations (ApplyResult); TeamWorkMemberApply sends 4 to refuse and 5 to accept all.
public enum TeamworkAgreeEnum
{
    teamworkrefuse = 2,
    teamworkagree = 3,
    teamworkallrefuse = 4,
    teamworkallagree = 5
}
