using System; using System.Linq; using UnityEngine; using Xunit; using Xunit.Abstractions;
public class Scratch : Play {
  readonly ITestOutputHelper o; public Scratch(ITestOutputHelper o){this.o=o;}
  void P(string h){ o.WriteLine("=== "+h+" ts="+Time.timeScale+" cat "+Cat.transform.position+" rot "+Cat.transform.eulerAngles.y); foreach(var l in Last.Where(l=>!l.Contains("HudBar")&&!l.Contains("Catnip")&&!l.Contains("PosScale")&&!l.Contains("PosMarker")&&!l.Contains("Label 9,9")&&!l.Contains("LAP")&&!l.Contains("Button"))) o.WriteLine(l); foreach(var l in Log) o.WriteLine(l); Log.Clear();} 
  [Fact] public void D(){
    Start(help:true); 
    Challenge(0, 5.5f); P("start");
    Do("wait 1"); P("help4");
    Do("wait 2"); P("help4b");
    Do("key space"); P("key");
    Do("wait 0.5"); P("after");
    _Main.help = new int[10];
    Do("hold up 1"); P("up");
    Do("hold up right 0.5"); P("right");
    Do("hold down 1"); P("down");
    Do("hold down 1"); P("down2");
    Do("key space"); Do("wait 0.1"); P("jump");
    Do("wait 1"); P("landed");
    Place(5,-10); Do("key return"); P("return");
    var nip = Obj("Catnip").position; o.WriteLine("catnip "+nip);
    Place(nip.x, nip.z); Do("wait 0.1"); P("nip");
    Do("hold up z 1"); P("boost");
    Place(20,-3,0); Do("hold up 0.5"); P("pad");
    Place(10,-10,270); Do("hold up 1.5"); P("wrong");
    Place(40,0); Do("wait 0.5"); P("fall"); Do("wait 0.5"); P("fall2");
  }
}
