using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Xml;

/// <summary>
/// The engine stand-in and the game keep their state in statics, so each test runs its own body
/// again in a load context of its own, where the game, the stand-ins and the host start afresh.
/// </summary>
class Fresh : AssemblyLoadContext
{
    private static readonly string Dir = Path.GetDirectoryName(typeof(Fresh).Assembly.Location);

    private Fresh() : base(isCollectible: true) { }

    protected override Assembly Load(AssemblyName name)
    {
        string path = Path.Combine(Dir, name.Name + ".dll");
        return name.Name is "Tests" or "Play" or "Game" or "Stubs" ? LoadFromAssemblyPath(path) : null;
    }

    /// <summary>
    /// False inside the fresh context, where the caller goes on with its body; true outside, after
    /// the caller's body has run inside one (its failure is thrown here).
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static bool Run()
    {
        if (GetLoadContext(typeof(Fresh).Assembly) != Default)
        {
            return false;
        }
        MethodBase caller = new StackFrame(1).GetMethod();
        Fresh context = new Fresh();
        try
        {
            Type type = context.LoadFromAssemblyName(new AssemblyName("Tests")).GetType(caller.DeclaringType.FullName);
            type.GetMethod(caller.Name).Invoke(Activator.CreateInstance(type), null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            context.Unload();
        }
        return true;
    }
}

/// <summary>
/// The game booted by the start program's own host, with a save folder of its own, played through
/// the host's commands.
/// </summary>
class Game
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "pk-test-" + Guid.NewGuid().ToString("N"));
    public readonly StringWriter Output = new StringWriter();
    public readonly Host Host;

    /// <summary>
    /// Boots with an optional save file and preferences already in place, and waits for the main
    /// menu.
    /// </summary>
    public Game(string saveXml = null, string prefs = null)
    {
        Directory.CreateDirectory(Data);
        if (saveXml != null)
        {
            File.WriteAllText(Path.Combine(Data, "Data.xml"), saveXml);
        }
        if (prefs != null)
        {
            File.WriteAllText(Path.Combine(Data, "PlayerPrefs.txt"), prefs);
        }
        Host = new Host(Data, Output);
        Do("wait 3");
    }

    /// <summary>
    /// A game whose tutorial is already done, started on a run.
    /// </summary>
    public static Game Run(string saveXml = null)
    {
        return new Game(saveXml, "GuidanceOFF=0").Do("click Begin", "wait 2");
    }

    /// <summary>
    /// A save in the current layout: the defaults of a first start, with some values changed
    /// ("Money=5000"); layout test0001 leaves out what that layout lacked.
    /// </summary>
    public static string SaveXml(string fileId, params string[] values)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml("<DATA><FILEID>" + fileId + "</FILEID><RANK/><ROLE/><HONOUR/></DATA>");
        List<string> role = new List<string> { "Money=2000", "DefaultRole=0" };
        if (fileId != "test0001")
        {
            role.AddRange(new[] { "KillEnemyLayer2=0", "KillEnemyLayer3=0", "KillEnemyAll=0", "BeKillByEnemy_AattA=0", "BeKillByEnemy_AattB=0", "BeKillByEnemy_AattC=0", "BeKillByAll=0" });
        }
        for (int i = 0; i < 4; i++)
        {
            role.AddRange(new[] { "RoleType" + i + "=0", "Ability" + i + "=0", "Skill" + i + "=0" });
            if (fileId != "test0001") role.Add("UseSkill" + i + "=0");
            if (i < 3) role.Add("Prop" + i + "=3");
        }
        foreach (string pair in role)
        {
            Set(doc, "DATA/ROLE", pair);
        }
        for (int i = 0; i < (fileId == "test0001" ? 20 : 30); i++)
        {
            Set(doc, "DATA/HONOUR", "Honour" + i + "=0");
        }
        foreach (string pair in values)
        {
            Set(doc, pair.StartsWith("Honour") ? "DATA/HONOUR" : "DATA/ROLE", pair);
        }
        return doc.OuterXml;
    }

    private static void Set(XmlDocument doc, string parent, string pair)
    {
        string[] kv = pair.Split('=');
        XmlNode node = doc.SelectSingleNode(parent + "/" + kv[0]);
        if (node == null)
        {
            node = doc.SelectSingleNode(parent).AppendChild(doc.CreateElement(kv[0]));
        }
        node.InnerText = kv[1];
    }

    /// <summary>
    /// Lets time pass, a quarter second at a time, until the condition holds (at most `seconds`).
    /// </summary>
    public bool Until(Func<Game, bool> condition, float seconds = 60)
    {
        for (float t = 0; t < seconds; t += 0.25f)
        {
            if (condition(this)) return true;
            Do("wait 0.25");
        }
        return condition(this);
    }

    public bool Visible(string path)
    {
        try
        {
            Host.Find(path);
            return true;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    public string Text(string path)
    {
        return Host.Find(path).GetComponent<UILabel>().text;
    }

    public string Sprite(string path)
    {
        return Host.Find(path).GetComponent<UISprite>().spriteName;
    }

    public int Number(string path)
    {
        return int.Parse(Text(path));
    }

    public Game Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command);
        }
        return this;
    }

    /// <summary>
    /// What the screen shows below the path (everything when null).
    /// </summary>
    public string Screen(string path = null)
    {
        int start = Output.GetStringBuilder().Length;
        Do(path == null ? "show" : "show " + path);
        return Output.ToString().Substring(start);
    }

    public XmlDocument Save()
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(Data, "Data.xml"));
        return doc;
    }

    public string Saved(string path)
    {
        return Save().SelectSingleNode("DATA/" + path).InnerText;
    }
}
