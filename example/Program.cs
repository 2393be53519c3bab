// Unity's part for trying the client by hand: loads the scene and runs the engine stand-in's player loop until
// Application.Quit. Each line of standard input is a click on a public method of MenuPanel (a coroutine is
// started, as its caller would); an empty line clicks nothing. When the work has settled, the screen is printed.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

var panel = Scene.Load();
var clicks = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null) clicks.Add(line.Trim());
    clicks.CompleteAdding();
}) { IsBackground = true }.Start();

var methods = typeof(MenuPanel).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
    .Where(m => m.GetParameters().Length == 0).Select(m => m.Name);
Console.WriteLine("Klik: " + string.Join(", ", methods) + " (baris kosong: lihat layar)");

while (!Application.QuitCalled)
{
    PlayerLoop.RunUntil(() => clicks.Count > 0 || clicks.IsCompleted, 3600);
    if (!clicks.TryTake(out var click)) break;
    if (click != "")
    {
        var method = typeof(MenuPanel).GetMethod(click, Type.EmptyTypes);
        if (method == null) Console.WriteLine("Tidak ada: " + click);
        else try { if (method.Invoke(panel, null) is IEnumerator routine) panel.StartCoroutine(routine); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
    }
    Settle();
    Console.WriteLine(Screen());
}
Console.WriteLine(Application.QuitCalled ? "Application.Quit" : "Selesai");

// Settled: the screen stayed the same for a second and a half (twenty seconds at most).
static void Settle()
{
    var last = Screen();
    var since = DateTime.Now;
    var end = DateTime.Now.AddSeconds(20);
    while (!Application.QuitCalled && DateTime.Now - since < TimeSpan.FromSeconds(1.5) && DateTime.Now < end)
    {
        PlayerLoop.RunUntil(() => false, 0.1f);
        var now = Screen();
        if (now != last) (last, since) = (now, DateTime.Now);
    }
}

static string Screen() => string.Join("\n", UnityEngine.Object.FindObjectsOfType<GameObject>().Select(o =>
{
    var text = o.GetComponent<Text>();
    var button = o.GetComponent<Button>();
    var image = o.GetComponent<Image>();
    var shows = text != null ? "\"" + text.text.Replace("\n", " / ") + "\""
        : button != null ? (button.interactable ? "interactable" : "not interactable")
        : image != null ? "sprite " + image.sprite?.name : "";
    return $"  {o.name,-26} {(o.activeSelf ? "shown" : "hidden"),-7} {shows}";
})) + "\n----";
