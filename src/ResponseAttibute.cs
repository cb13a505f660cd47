/// <summary>
/// Marks a method with a command id set by the constructor and an ObjID settable by name. It
/// applies to methods only, at most once each, and is not inherited.
/// </summary>
[System.AttributeUsageAttribute(System.AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
public class ResponseAttibute : System.Attribute {
    private int commandID;
    private int objID;
    public ResponseAttibute(int cmd) {
        commandID = cmd;
    }
    public int CommandID {
        get {
            return commandID;
        }
        set {
            commandID = value;
        }
    }
    public int ObjID {
        get {
            return objID;
        }
        set {
            objID = value;
        }
    }
}
