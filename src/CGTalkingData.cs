// What a CG scene has the role say (published as "CGTalkingData"); empty when nobody talks.
public class CGTalkingData
{
    public string roleTalking;
}
