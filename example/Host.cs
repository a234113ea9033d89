// The host's part, which Unity plays for the real game: builds the scene in code (each object with
// its components, serialized fields filled as a prefab would be, blank placeholders for the art),
// runs its frames, and reads typed commands from standard input:
//   <object> <Method> [args]   call a public method of a scene object or a game singleton
//   wait <seconds>             run frames
//   show [object]              print the active tree with texts and slider values
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Commands run in the order they are read; a line that throws prints "error: " and its message,
/// and the next line is still read.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every top-level object Root makes, in the order it made them; Find searches from these, show
    /// prints them, and Build destroys them before it rebuilds.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    public static void Main()
    {
        Build();
        // The scene is built and frames are run for zero seconds before the first command is read,
        // the same call that "wait 0" makes.
        FrameRunner.Run(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Reflection wraps a thrown exception in TargetInvocationException, so the inner
            // exception's message is printed instead, e.g. the game method's own error rather than
            // "Exception has been thrown by the target of an invocation".
            try { Console.Write(Execute(line)); }
            catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message); }
        }
    }

    /// <summary>Builds the scene, first destroying the one built before.</summary>
    public static void Build()
    {
        foreach (GameObject root in roots)
            UnityEngine.Object.Destroy(root);
        // Cleared so that Find and show no longer reach the destroyed objects.
        roots.Clear();

        // Each of these types gets its own root object, named after the type, with its serialized
        // fields filled by Add.
        foreach (Type type in new[] { typeof(UIMessageProcess), typeof(CSVReader), typeof(UserDataManager), typeof(TimeManager),
            typeof(GameObjectPool), typeof(GamePlayManager), typeof(AdManager), typeof(BannerManager), typeof(FireBaseHighscore),
            typeof(MegacoolHighscore), typeof(RankDataManager), typeof(UIConfig), typeof(GameManager) })
            Root(type);

        // Arrays are not UnityEngine.Object, so Add leaves this field empty and it is set here:
        // three reward rows, the first giving 100 gold, 50 exp and 30 rank points.
        SetField(Root(typeof(GamePlayConfig)), "rankPoint", new[] { Reward(100, 50, 30), Reward(60, 30, 20), Reward(30, 20, 10) });
        var sound = Root(typeof(SoundManager));
        // An array field is likewise left empty by Add, so effect channel 0 is given a source on
        // the child "effect0"; buttonSource and clipButtonClick were already filled by Add.
        SetField(sound, "effectSource", new[] { Child(sound.gameObject, "effect0").AddComponent<AudioSource>() });

        var characterList = Root(typeof(CharacterList));
        var models = new List<GameObject>();
        // Model order is list order: Archer at index 0, Ninja at index 5.
        foreach (string modelName in new[] { "Archer", "Knight", "Wizard", "Rogue", "Monk", "Ninja" })
        {
            GameObject model = Child(characterList.gameObject, modelName);
            // An "Idle" clip one second long, which is the first name in CharacterAnimation's
            // default clipName, so Play(0, speed) finds it.
            Clip(model, "Idle", 1.0f);
            model.AddComponent<CharacterAnimation>();
            Child(model, "body").AddComponent<Renderer>();
            model.SetActive(false);
            models.Add(model);
        }
        // A List field is not filled by Add either, so the models are set here.
        SetField(characterList, "characterList", models);

        var goodsList = Root(typeof(UIGoodsList));
        // The icons start inactive, and their names match the strings SetGoodsItem compares
        // against, so each icon works as the prefab the pool copies.
        SetField(goodsList, "goodsList", new[] { "Goods_Gold", "Goods_Card", "Goods_Chest01", "Goods_Chest02" }.Select(goods =>
        {
            GameObject icon = Child(goodsList.gameObject, goods);
            icon.AddComponent<Image>();
            icon.SetActive(false);
            return icon;
        }).ToArray());

        var ui = (UIManager)Root(typeof(UIManager));
        // Add made goldGem a child holding UIGoldGem, with one child per field; nesting the amount
        // and icon under "gold" means Show hides them together with it.
        Nest(ui.GetGoldGem, "gold", "goldAmount", "iconGold");
        Nest(ui.GetGoldGem, "gem", "gemAmount");
        BuildPopups(ui.GetPopup);
    }

    static void BuildPopups(UIPopupManager manager)
    {
        // Popup takes the object Add already made for the manager's field, deactivates it, then
        // adds and fills the popup component.
        var select = Popup<UIPopupCharacterSelect>(manager, "Pop_CharacterSelect");
        select.gameObject.AddComponent<ScrollRect>();
        // The select popup's "item" becomes an inactive template holding UIScrollItem_Character,
        // and its waitTime object is moved under wait.
        Nest(Template<UIScrollItem_Character>(select), "wait", "waitTime");
        Nest(select, "buttonBuy", "buttonBuyIcon", "buttonBuyText");
        Nest(select, "buttonBuyDisable", "buttonBuyDisableIcon", "buttonBuyDisableText");
        Nest(select, "buttonUpgrade", "upgradePrice");
        Nest(select, "buttonUpgradeDisable", "upgradePriceDisable");
        Nest(select, "UpgradeInfo", "currentLv", "currentDamage", "currentHP", "nextLv", "nextDamage", "nextHP");
        Nest(select, "UnlockInfo", "UnlockLoginDesc");
        Nest(select, "buttonBuyAds", "buyAdsCount");

        var result = Popup<UIPopupGameResult>(manager, "Pop_GameResult");
        Template<UIScrollItem_ResultCharacter>(result);
        Field(result, "scrollRectGem").AddComponent<ScrollRect>();
        Field(result, "iconGold").AddComponent<TweenCurvePosition>();
        Field(result, "iconExp").AddComponent<TweenCurvePosition>();
        Field(result, "gemIcon").AddComponent<TweenCurveScale>();
        // Clip reuses the Animation already on ChestBox, so both chest clips, each half a second
        // long, end up on one component.
        Clip(Field(result, "ChestBox"), "UI_Chest_Result_Appear_01", 0.5f);
        Clip(Field(result, "ChestBox"), "UI_Chest_Result_DisAppear_01", 0.5f);
        foreach (string clip in new[] { "UI_Result_Ranking_UP_01", "UI_Result_Ranking_Down_01", "UI_Result_Ranking_Stay_02" })
            Clip(Field(result, "Ranking"), clip, 1.0f);
        Nest(result, "Ranking", "RankPrev", "RankNew");
        Nest(result, "ChestBox", "gemFill", "gemIcon", "gemAmount", "full", "goods");

        // The ranking popup's item template holds the same result-character component as the game
        // result popup's.
        Template<UIScrollItem_ResultCharacter>(Popup<UIPopup_Ranking>(manager, "Pop_Rank"));
        Popup<UIPopup_Notice>(manager, "Pop_Notice");
        Popup<UIPopup_LevelUp>(manager, "Pop_LevelUp");
        Popup<UIPopup_ChangeNickName>(manager, "Pop_ChangeNickName");
        // Popup_Rate gets the base UIPopup component only.
        Popup<UIPopup>(manager, "Popup_Rate");
        var chestOpen = Popup<UIPopup_ChestOpen>(manager, "Popup_ChestOpen");
        Rows(chestOpen, "amount");
        // An empty child named "goods" under the chest-open item.
        Child(Field(chestOpen, "item"), "goods");
        var card = Template<UIScrollItem_CardShopItem>(Popup<UIPopup_ShopCard>(manager, "Popup_ShopCard"));
        Nest(card, "buttonBuy", "buyPrice", "buyPriceIcon");
        // The card's character object gets a filled UIScrollItem_Character of its own, with its
        // waitTime moved under wait.
        Nest((Component)Add(Field(card, "character"), typeof(UIScrollItem_Character)), "wait", "waitTime");
        Popup<UIPopup_GetCharacter>(manager, "Popup_GetCharacter");
        Popup<UIPopup_Setting>(manager, "Popup_Setting");
        // Rows gives the shop item one Text child for each of name, amount, bonus and price.
        Rows(Popup<UIPopup_Shop>(manager, "Popup_Shop"), "name", "amount", "bonus", "price");
        Rows(Popup<UIPopup_LevelUpCharacter>(manager, "Popup_CharacterLvUpInfo"), "lv", "hp", "damage", "amount", "price");
        // The loading popup has no component added; it is only hidden.
        Field(manager, "Pop_Loading").SetActive(false);
    }

    static GamePlayConfig.GameRewardInfo Reward(int gold, int exp, int rankPoint) =>
        new GamePlayConfig.GameRewardInfo { rewardGold = gold, rewardExp = exp, rewardRankPoint = rankPoint };

    /// <summary>
    /// The new object is recorded in roots; without that, Find, show and Build would not see it.
    /// </summary>
    static Component Root(Type type)
    {
        var root = new GameObject(type.Name);
        roots.Add(root);
        return Add(root, type);
    }

    /// <summary>
    /// The child is named after the string it is given, so Find and transform.Find can reach it by
    /// that name.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>Adds the component and, as a prefab would, fills each of its empty serialized fields
    /// with a new child object, or a child holding the component the field asks for, or a blank
    /// asset, named after the field.</summary>
    static Component Add(GameObject gameObject, Type type)
    {
        Component component = gameObject.AddComponent(type);
        foreach (FieldInfo field in SerializedFields(type))
        {
            // Fields whose type is not a UnityEngine.Object (ints, strings, arrays, lists) are
            // skipped, and so is any field that already holds an object.
            if (!typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || field.GetValue(component) as UnityEngine.Object != null)
                continue;
            // A GameObject field gets a plain child named after the field; a Component field gets
            // a child holding that component, filled the same way. For example, UIManager.goldGem
            // becomes a "goldGem" child with UIGoldGem, whose goldAmount becomes a "goldAmount"
            // child with Text.
            if (field.FieldType == typeof(GameObject))
                field.SetValue(component, Child(gameObject, field.Name));
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
                field.SetValue(component, Add(Child(gameObject, field.Name), field.FieldType));
            else
            {
                // Other Object types, such as Sprite or AudioClip, are made through their
                // parameterless constructor and named after the field.
                var asset = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
                asset.name = field.Name;
                field.SetValue(component, asset);
            }
        }
        return component;
    }

    static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        // Walks from the type up through its base classes and stops at MonoBehaviour or Component.
        // For CSVReader it visits CSVReader, then Immortal<CSVReader>, then
        // MonoBehaviourSingleton<CSVReader>. DeclaredOnly lists each class's own fields once, and
        // static fields such as _instance are left out.
        for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    yield return field;
    }

    static T Popup<T>(UIPopupManager manager, string field) where T : Component
    {
        GameObject popup = Field(manager, field);
        popup.SetActive(false);
        return (T)Add(popup, typeof(T));
    }

    /// <summary>Makes the popup's `item` field an inactive prefab holding T.</summary>
    static T Template<T>(Component popup) where T : Component
    {
        // The template is deactivated, as a prefab would be, before its component is added and
        // filled.
        GameObject item = Field(popup, "item");
        item.SetActive(false);
        return (T)Add(item, typeof(T));
    }

    /// <summary>Gives the popup's `item` prefab one Text child for each name.</summary>
    static void Rows(Component popup, params string[] texts)
    {
        // Rows adds only Text children; unlike Template, it puts no component on the item itself.
        GameObject item = Field(popup, "item");
        item.SetActive(false);
        foreach (string text in texts)
            Child(item, text).AddComponent<Text>();
    }

    static void Nest(Component component, string parent, params string[] children)
    {
        // Both the parent field and each child field must already point at an object; a missing
        // name makes First throw.
        foreach (string child in children)
            Field(component, child).transform.SetParent(Field(component, parent).transform);
    }

    static void Clip(GameObject gameObject, string name, float length)
    {
        // An Animation already on the object is reused, so several Clip calls collect their clips
        // on one component.
        Animation animation = gameObject.GetComponent<Animation>() ?? gameObject.AddComponent<Animation>();
        // Each clip has only a length and no curves; its name is the one passed in.
        animation.AddClip(new AnimationClip { length = length }, name);
    }

    /// <summary>
    /// Serialized fields are searched first, then the runtime type's non-public instance fields, so
    /// a plain private field such as GamePlayManager's playCharacterNo is found too. An unknown
    /// name makes First throw InvalidOperationException.
    /// </summary>
    static FieldInfo FieldInfo(object target, string name) =>
        SerializedFields(target.GetType()).Concat(target.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)).First(f => f.Name == name);

    static void SetField(object target, string name, object value) => FieldInfo(target, name).SetValue(target, value);

    /// <summary>The object a serialized field points at.</summary>
    public static GameObject Field(Component component, string name)
    {
        object value = FieldInfo(component, name).GetValue(component);
        // A GameObject value is returned as it is, and a component gives its object; an empty
        // field throws.
        return value as GameObject ?? (value as Component).gameObject;
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Execute(string line)
    {
        List<string> words = Words(line);
        if (words.Count == 0)
            return "";
        if (words[0] == "wait")
        {
            // Seconds are parsed with the invariant culture, so "0.5" works in any locale; a
            // missing argument throws and is printed as an error.
            FrameRunner.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return "";
        }
        if (words[0] == "show")
        {
            var text = new StringBuilder();
            // "show" with a name prints only the object Find returns; without one it prints every
            // root in creation order.
            foreach (GameObject root in words.Count > 1 ? new List<GameObject> { Find(words[1]) } : roots)
                Show(root, 0, text);
            return text.ToString();
        }
        // Any other line is a target, a member name and its arguments; a line with a single word
        // throws.
        return Call(words[0], words[1], words.Skip(2).ToList());
    }

    /// <summary>Splits on spaces; a word that starts with { or [ takes the rest of the line (JSON).</summary>
    static List<string> Words(string line)
    {
        var words = new List<string>();
        line = line.Trim();
        while (line.Length > 0)
        {
            // A word that starts with { or [ takes the rest of the line, spaces included: `X Set
            // {"a": 1, "b": 2}` gives three words.
            int end = line[0] == '{' || line[0] == '[' ? line.Length : line.IndexOf(' ');
            // The last word has no space after it.
            if (end < 0)
                end = line.Length;
            words.Add(line.Substring(0, end));
            line = line.Substring(end).Trim();
        }
        return words;
    }

    /// <summary>A scene object by name or by the class of one of its components, then children by
    /// name or index: "UIPopupManager/Pop_CharacterSelect/3".</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        var queue = new Queue<GameObject>(roots);
        GameObject found = null;
        // Breadth-first over the roots and all their descendants, inactive ones included, stopping
        // at the first match, so a shallower object wins over a deeper one with the same name.
        while (found == null && queue.Count > 0)
        {
            GameObject next = queue.Dequeue();
            if (next.name == parts[0] || next.GetComponents<Component>().Any(c => c.GetType().Name == parts[0]))
                found = next;
            for (int i = 0; i < next.transform.childCount; i++)
                queue.Enqueue(next.transform.GetChild(i).gameObject);
        }
        foreach (string part in parts.Skip(1))
        {
            if (found == null)
                break;
            // A number is used as a child index, so a child named with digits can only be reached
            // by its index. A name not found gives null, which ends the walk and leads to the
            // throw below.
            found = int.TryParse(part, out int index) ? found.transform.GetChild(index).gameObject : found.transform.Find(part)?.gameObject;
        }
        return found ?? throw new ArgumentException("no object " + path);
    }

    static string Call(string targetName, string methodName, List<string> args)
    {
        // A name matching a non-component type in the game's assembly is called through that
        // type's public static instance property, looked up on base classes too; every other name
        // is found in the scene, and its components are tried in order.
        Type singleton = typeof(GameManager).Assembly.GetType(targetName);
        IEnumerable<object> targets = singleton != null && !typeof(Component).IsAssignableFrom(singleton)
            ? new[] { singleton.GetProperty("instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null) }
            : Find(targetName).GetComponents<Component>();
        foreach (object target in targets)
        {
            // Picks the first public method with that name that can take all the given arguments
            // and needs no more non-delegate arguments than were given. For example, "UIManager
            // SetMain" matches SetMain(bool show = true), and show receives its default, true.
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName &&
                m.GetParameters().Length >= args.Count && m.GetParameters().Count(p => !p.IsOptional && !IsCallback(p.ParameterType)) <= args.Count);
            // A property with the name is tried as well, so getters such as GetPopup can be read;
            // when both a method and a property match, the method is called.
            PropertyInfo property = target.GetType().GetProperty(methodName);
            if (method == null && property == null)
                continue;
            object result = method == null ? property.GetValue(target)
                : method.Invoke(target, method.GetParameters().Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType) : IsCallback(p.ParameterType) ? Callback(p.ParameterType) : p.DefaultValue).ToArray());
            if (method != null && method.ReturnType == typeof(void))
                return "";
            // A UnityEngine.Object result prints as its name, a null result as "null", and
            // anything else as JsonUtility JSON; a void method prints nothing.
            return (result is UnityEngine.Object o ? o.name : result == null ? "null" : JsonUtility.ToJson(result)) + "\n";
        }
        throw new ArgumentException("no method " + methodName + " on " + targetName);
    }

    static object Convert(string arg, Type type)
    {
        // Enums are parsed with Enum.Parse, so a name such as "eng" works.
        if (type.IsEnum)
            return Enum.Parse(type, arg);
        // Strings and primitives go through ChangeType with the invariant culture, e.g. "true" for
        // a bool and "1.5" for a float; any other type is read as JSON with JsonUtility.FromJson.
        if (type == typeof(string) || type.IsPrimitive)
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        return typeof(JsonUtility).GetMethod("FromJson").MakeGenericMethod(type).Invoke(null, new object[] { arg });
    }

    static bool IsCallback(Type type) => typeof(Delegate).IsAssignableFrom(type);

    /// <summary>A callback that prints what it is handed, for methods that take one.</summary>
    static Delegate Callback(Type type)
    {
        // The delegate is built from the Invoke signature of the exact delegate type the method
        // asks for.
        ParameterExpression[] parameters = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
        Expression text = Expression.Call(typeof(string).GetMethod("Join", new[] { typeof(string), typeof(object[]) }), Expression.Constant(" "),
            Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
        // The arguments are joined with spaces after "callback ", so an Action<int, string> called
        // with 3 and "ok" prints "callback 3 ok". The line goes straight to the console when the
        // callback runs, which can be during a later wait, and not into Execute's result.
        Expression print = Expression.Call(typeof(Console).GetMethod("WriteLine", new[] { typeof(string) }), Expression.Add(Expression.Constant("callback "), text, typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) })));
        return Expression.Lambda(type, print, parameters).Compile();
    }

    static void Show(GameObject gameObject, int depth, StringBuilder text)
    {
        // Checks activeSelf, so an inactive object and its whole subtree are left out.
        if (!gameObject.activeSelf)
            return;
        // Indents two spaces per level; a Text adds its content in quotes and a Slider adds " = "
        // and its value, e.g. `  goldAmount "120"`.
        text.Append(' ', depth * 2).Append(gameObject.name);
        if (gameObject.GetComponent<Text>() != null)
            text.Append(" \"" + gameObject.GetComponent<Text>().text + "\"");
        if (gameObject.GetComponent<Slider>() != null)
            text.Append(" = " + gameObject.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture));
        text.AppendLine();
        for (int i = 0; i < gameObject.transform.childCount; i++)
            Show(gameObject.transform.GetChild(i).gameObject, depth + 1, text);
    }
}
