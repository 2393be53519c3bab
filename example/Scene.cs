// Unity's part: the table's scene, built in code as Unity would load it, with the values the scene holds.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scene
{
    /// <summary>Unloads what was loaded before and loads the scene; Unity then runs its player loop.</summary>
    public static MenuPanel Load()
    {
        PlayerLoop.Reset();
        Fill(new GameObject("PeringatanPlay").AddComponent<PeringatanPlay>());
        Fill(new GameObject("PesanBonusCoin").AddComponent<PesanBonusCoin>());
        Fill(new GameObject("MusicManager").AddComponent<MusicManager>());
        var panel = Fill(new GameObject("MenuPanel").AddComponent<MenuPanel>());

        panel.KartuSprites = panel.KartuSemua.Select(Named<Sprite>).ToArray();
        panel.BackgroundHasilBigSmallSprites = new[] { "BackgroundBig", "BackgroundSmall", "BackgroundDraw" }.Select(Named<Sprite>).ToArray();
        panel.BackgroundHasilBigSmall.gameObject.SetActive(false);
        foreach (var text in new[] { panel.BetSatu, panel.BetDua, panel.BetTiga, panel.BetEmpat, panel.NilaiFullHouse, panel.NilaiFlush,
                     panel.NilaiStraight, panel.NilaiAKingOf3, panel.NilaiPair2, panel.NilaiAcePair })
            text.text = "0";

        panel.Username.text = "pemain1";
        panel.Port = "7001";
        panel.Meja.text = "3";
        panel.Room.text = "1000c";
        panel.AngkaCredit.text = "100";
        panel.Deposit.text = "10,000";
        panel.lbKali = "100";
        panel.lbCreditAwal = "100";
        panel.lbDepositAwal = "10000";
        panel.KecepatanBukaanKartu = 0.1f;
        return panel;
    }

    // Each field that the scene wires gets its own object named after the field; panels start hidden. As Unity's
    // serializer does, a string field the scene leaves empty holds "".
    static T Fill<T>(T component)
    {
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.FieldType == typeof(string) && field.GetValue(component) == null)
                field.SetValue(component, "");
            else if (field.FieldType == typeof(GameObject))
            {
                var panel = new GameObject(field.Name);
                panel.SetActive(false);
                field.SetValue(component, panel);
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
                field.SetValue(component, new GameObject(field.Name).AddComponent(field.FieldType));
            else if (typeof(Object).IsAssignableFrom(field.FieldType))
            {
                var asset = (Object)Activator.CreateInstance(field.FieldType);
                asset.name = field.Name;
                field.SetValue(component, asset);
            }
        }
        return component;
    }

    static T Named<T>(string name) where T : Object, new() => new T { name = name };
}
