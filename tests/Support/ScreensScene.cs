using System;
using UnityEngine;

/// <summary>Builds the objects the screen, statistics, credits and language jobs need.</summary>
public static class ScreensScene
{
    /// <summary>The kept "Globals" object with GlobalsValues: the five dialog screens as its children
    /// (inactive, as Globals.Start leaves them) and levels of boards (board i of level l is l*boards+i).</summary>
    public static GlobalsValues Globals(int levels = 2, int boards = 3)
    {
        GlobalsValues values = null;
        Host.Build(() =>
        {
            var go = new GameObject("Globals");
            values = go.AddComponent<GlobalsValues>();
            values.screenAbout = Screen<GuiAbout>(go, "ScreenAbout");
            values.screenOptions = Screen<GuiOptions>(go, "ScreenOptions");
            values.screenQuitToMainMenu = Screen<GuiQuitToMainMenu>(go, "ScreenQuitToMainMenu");
            values.screenQuitToSystem = Screen<GuiQuitToSystem>(go, "ScreenQuitToSystem");
            values.screenGameRestart = Screen<FreezeTimeWhenEnabled>(go, "ScreenGameRestart");
            values.levelsInfo = new ClassLevelsInfo[levels];
            values.boardsInfo = new ClassBoardsInfo[levels * boards];
            for (int l = 0; l < levels; l++)
            {
                values.levelsInfo[l] = new ClassLevelsInfo { levelUnlocked = true, comingSoon = false,
                    boardIndex = new int[boards], boardUnlocked = new bool[boards] };
                for (int b = 0; b < boards; b++)
                {
                    values.levelsInfo[l].boardIndex[b] = l * boards + b;
                    values.boardsInfo[l * boards + b] = new ClassBoardsInfo { levelName = "B" + l + b,
                        boardExtraStats = new ClassBoardExtraStats() };
                }
            }
        });
        return values;
    }

    static GameObject Screen<T>(GameObject parent, string name) where T : Component
    {
        var s = new GameObject(name);
        s.transform.parent = parent.transform;
        s.AddComponent<T>();
        s.active = false;
        return s;
    }

    public static Localization Localization()
    {
        return new GameObject("Localization").AddComponent<Localization>();
    }

    /// <summary>A label object: Attributes_Label, with a UILocalize of key when given.</summary>
    public static Attributes_Label Label(string name, string key = null, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        var label = go.AddComponent<Attributes_Label>();
        if (key != null) go.AddComponent<UILocalize>().key = key;
        return label;
    }

    /// <summary>Sends an NGUI click to the object and runs the frame.</summary>
    public static void Click(GameObject go)
    {
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Host.Step();
    }

    /// <summary>Which of the five dialog screens are active, as "About,Options,..." names.</summary>
    public static string Shown()
    {
        var shown = new System.Collections.Generic.List<string>();
        foreach (GameObject s in new[] { global::Globals.screenAbout, global::Globals.screenOptions,
            global::Globals.screenQuitToMainMenu, global::Globals.screenQuitToSystem, global::Globals.screenGameRestart })
            if (s.active) shown.Add(s.name);
        return string.Join(",", shown);
    }

    /// <summary>Registers "9_Statistics": StatsFill with its row table, a data-field template (name and
    /// data labels) and one radio button per level (UICheckbox + StatsDoSelectLevel) under a UITable.</summary>
    public static void RegisterStatistics(int levels)
    {
        Host.SetLayerName(8, "NGUI");
        Host.RegisterScene("9_Statistics", 9, () =>
        {
            var template = Host.NewTemplate("DataField");
            var field = template.AddComponent<StatsDataField>();
            field.txtName = Label("txtName", "", template.transform);
            field.txtData = Label("txtData", "Label_Stats_Data", template.transform);

            var stats = new GameObject("Statistics").AddComponent<StatsFill>();
            stats.dataParent = new GameObject("Data").AddComponent<UITable>();
            stats.dataFieldTemplate = field;
            stats.txtChap = Label("txtChap", "Label_Stats_Chapter");
            var radios = new GameObject("Levels").AddComponent<UITable>().transform;
            stats.radioButtons = new GameObject[levels];
            for (int l = 0; l < levels; l++)
            {
                var radio = new GameObject("Level" + l);
                radio.transform.parent = radios;
                radio.AddComponent<UICheckbox>().radioButtonRoot = radios;
                var select = radio.AddComponent<StatsDoSelectLevel>();
                select.statistics = stats;
                select.level = l;
                stats.radioButtons[l] = radio;
            }
        });
    }

    /// <summary>The statistics row "NN.DataField": "name = data".</summary>
    public static string Row(int id)
    {
        var row = GameObject.Find(id.ToString("00") + ".DataField").GetComponent<StatsDataField>();
        return row.txtName.text + " = " + row.txtData.text;
    }
}
