/*
 * Pairs a command with its SmartFoxServer data object and packs both, with a time value, into one
 * SFSObject under the keys "c", "d" and "t"; time is 0 unless set first.
 */
using Sfs2X.Entities.Data;

public class Message
{
    

    public Message(Command cmd, ISFSObject data)
    {
        this.cmd = cmd;
        this.data = data;
    }

    public const string LABEL_CMD = "c";
    public const string LABEL_DATA = "d";
    public const string LABEL_TIME = "t";
    
    public Command cmd;
    public ISFSObject data;
    public float time;

    public ISFSObject GetPack()
    {
        ISFSObject pack = new SFSObject();
        pack.PutInt(LABEL_CMD, cmd.GetHashCode());
		pack.PutSFSObject(LABEL_DATA, data);
        pack.PutFloat(LABEL_TIME, time);
        return pack;
    }
}
