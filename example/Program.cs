// Does the engine's and the scene's part: builds what the arena scene holds, sets the fields as the
// Inspector would, plays 40 s of game time at 50 frames a second and prints it once a second.
using System;
using System.Linq;
using UnityEngine;

GameObject player = new GameObject("Player");
player.transform.position = new Vector3(-4, -2, 0);

SpawnBolaEspinho bolas = new GameObject("SpawnBolaEspinho").AddComponent<SpawnBolaEspinho>();
bolas.original = new GameObject("BolaEspinho");
bolas.originalDiretia = new GameObject("BolaEspinhoDireita");
bolas.player = player;
bolas.telaRestart = new GameObject("TelaRestart");
bolas.telaRestart.SetActive(false);
bolas.spawn = 1;
bolas.tempoSpawn1 = 4;
bolas.tempoSpawn2 = 8;
bolas.tempoSpawn3 = 12;

SpawnEspinhos espinhos = new GameObject("SpawnEspinhos").AddComponent<SpawnEspinhos>();
espinhos.diferencaTelas = 0.5f;
espinhos.tempoSpawn = 3;
espinhos.somSpikes = new AudioClip { name = "somSpikes" };
// The spikes at rest: right, left, bottom and top.
Vector3[] rest = { new Vector3(12.46f - espinhos.diferencaTelas, 0, 0), new Vector3(-12.46f + espinhos.diferencaTelas, 0, 0), new Vector3(0, -7.69f, 0), new Vector3(0, 7.69f, 0) };
espinhos.spikes = new GameObject[4];
for (int i = 0; i < 4; i++)
{
    espinhos.spikes[i] = new GameObject("Espinho" + i);
    espinhos.spikes[i].transform.position = rest[i];
}

SpawnSaw serras = new GameObject("SpawnSaw").AddComponent<SpawnSaw>();
serras.saw = new GameObject("Saw");
serras.saw.AddComponent<SpriteRenderer>();
serras.tempoDeSpawn = 2;

SpawnTempos tempos = new GameObject("SpawnTempos").AddComponent<SpawnTempos>();
tempos.tempo = new GameObject("Tempo");
tempos.tempo.AddComponent<SpriteRenderer>();
tempos.varivelImgTempo = new[] { new Sprite { name = "Tempo1" }, new Sprite { name = "Tempo2" }, new Sprite { name = "Tempo3" } };

TerraRender corda = player.AddComponent<TerraRender>();
corda.lineRender = player.AddComponent<LineRenderer>();
corda.terra = new GameObject("Terra").AddComponent<Rigidbody2D>();
corda.terra.position = new Vector2(-2, 4);

for (int frame = 1; frame <= 2000; frame++)
{
    // What the player's own scripts would do: walk right, take a pickup, unlock the
    // second saw, hook the rope elsewhere and die.
    if (player != null)
    {
        player.transform.position = new Vector3(-4 + frame * 0.005f, -2, 0);
    }
    if (frame == 425)
    {
        tempos.pegou = true;
        Console.WriteLine("pegou = true");
    }
    if (frame == 500)
    {
        serras.liberarSerra2 = true;
        Console.WriteLine("liberarSerra2 = true");
    }
    if (frame == 1000)
    {
        corda.terra.position = new Vector2(3, 4);
    }
    if (frame == 1750)
    {
        UnityEngine.Object.Destroy(player);
        Console.WriteLine("player destroyed");
    }

    Engine.Frame(0.02f);

    if (frame % 50 == 0)
    {
        Console.WriteLine($"{frame / 50,2} s  " + string.Join("  ", Engine.objects.Where(o => o.name.EndsWith("(Clone)")).Select(o => o.name + " " + o.transform.position)));
        SpriteRenderer pickup = Engine.objects.FirstOrDefault(o => o.name == "Tempo(Clone)")?.GetComponent<SpriteRenderer>();
        string rope = player != null ? $"rope {corda.lineRender.GetPosition(0)} -> {corda.lineRender.GetPosition(1)}" : "no player";
        Console.WriteLine($"      pickup {pickup?.sprite.name ?? "-"} tempoPego {tempos.tempoPego}  spikes {string.Join(" ", espinhos.spikes.Select(s => s.transform.position))}  {rope}  restart {(bolas.telaRestart.activeSelf ? "on" : "off")}");
    }
}
