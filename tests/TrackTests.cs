/*
 * Checks the track mesh built from a level file or generated at random, reading the mesh through
 * two index helpers. Paved reads a cell's six triangle indices, and Height reads a grid vertex's
 * y. The tests cover the grid size, holes, bumps, curvature and banner heights; unit tangents and
 * normals; the size and paving density of generated tracks; and rebuilds that flip the track
 * upside down or pave every cell.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class TrackTests
{
    static Mesh TrackMesh { get { return Manager.instanca.track.GetComponent<MeshFilter>().sharedMesh; } }

    /// <summary>
    /// Each cell owns six triangle indices at (z·width+x)·6, and a cell with all six at zero is a
    /// hole.
    /// </summary>
    static bool Paved(int x, int z)
    {
        int[] t = TrackMesh.triangles;
        int slot = (z * Manager.instanca.trackWidth + x) * 6;
        return t.Skip(slot).Take(6).Any(i => i != 0);
    }

    static float Height(int x, int z)
    {
        // Rows hold width+1 vertices; with width 12, the vertex (2, 24) is index 24·13+2 = 314.
        return TrackMesh.vertices[z * (Manager.instanca.trackWidth + 1) + x].y;
    }

    [Fact]
    public void T1_LevelFileBuildsItsTrack()
    {
        Manager m = Level(go: false);
        Assert.Equal(12, m.trackWidth);
        Assert.Equal(100, m.trackLenght);
        // A track of 12×100 cells has a grid of 13×101 vertices.
        Assert.Equal(13 * 101, TrackMesh.vertices.Length);
        Assert.True(Paved(0, 0));
        Assert.False(Paved(3, 30));
        Assert.False(Paved(2, 24));

        // Row 24 holds a bump at column 2; column 10 mirrors it across the curve.
        Assert.Equal(0.4f, Height(2, 24) - Height(10, 24), 4);
        Assert.Equal(Height(3, 23), Height(9, 23), 4);
        // The wave is flat at the start; only the curvature lifts the edges, both by all of it.
        Assert.Equal(1f - Mathf.Sin(3f / 12 * Mathf.PI), Height(3, 0), 4);
        Assert.Equal(1f, Height(12, 0), 4);
        Assert.Equal(TrackMesh.vertices.Min(v => v.y), m.najnizatacka, 4);
        Assert.Equal(Height(12, 2), m.startBannerHeight, 4);
        Assert.Equal(Height(12, 100), m.finishBannerHeight, 4);
    }

    [Fact]
    public void T1_EveryTouchedVertexHasAUnitTangentAcrossItsNormal()
    {
        Level(go: false);
        Mesh mesh = TrackMesh;
        // Triangle index i belongs to cell i/6, which is in column (i/6)%12 and row (i/6)/12.
        var touched = mesh.triangles.Where((v, i) => Paved(i / 6 % 12, i / 6 / 12)).Distinct().ToList();
        Assert.Equal(mesh.vertices.Length, mesh.tangents.Length);
        foreach (int i in touched)
        {
            Vector4 t = mesh.tangents[i];
            var tangent = new Vector3(t.x, t.y, t.z);
            Assert.Equal(1f, mesh.normals[i].magnitude, 3);
            Assert.Equal(1f, tangent.magnitude, 3);
            Assert.Equal(0f, Vector3.Dot(tangent, mesh.normals[i]), 3);
            // The tangent's w holds only the sign, ±1.
            Assert.Equal(1f, Math.Abs(t.w));
        }
    }

    [Fact]
    public void T2_GeneratedTrackHasItsSizeDensityAndSafetyRows()
    {
        Manager m = Level("PlayRandom", go: false);
        Assert.Equal(1024, m.trackLenght);
        Assert.Equal(12, m.trackWidth);
        string paved = new string('A', 12);
        // The first 14 rows and the last 10 rows of the 1024 are fully paved, and between 50% and
        // 70% of the middle 1000 rows are paved.
        Assert.All(m.meshLines.Take(14).Concat(m.meshLines.Skip(1014)), row => Assert.Equal(paved, row));
        string middle = string.Concat(m.meshLines.Skip(14).Take(1000));
        Assert.InRange(middle.Count(c => c == 'A') / (float)middle.Length, 0.5f, 0.7f);

        // These calls set the generated size: the first gives a length of 512 and width 24, the
        // second a width of 12 with the length still 512.
        m.track.BuildMesh(1, "RND08", 'A', 1, 1, false, 0, 0);
        Assert.Equal(512, m.trackLenght);
        Assert.Equal(24, m.trackWidth);
        m.track.BuildMesh(1, "RND99", 'A', 0, 1, false, 0, 0);
        Assert.Equal(12, m.trackWidth);
        Assert.Equal(512, m.trackLenght);
    }

    [Fact]
    public void T3_UpsideDownMirrorsTheLastLayoutAndBangPavesAll()
    {
        Manager m = Level(go: false);
        string[] lines = m.meshLines;
        float up = Height(6, 10);
        // The upside-down build reuses the same meshLines array and negates the heights.
        m.track.BuildMesh(1, "RND05", 'A', 0, m.curved, true, m.amplituda, m.iterator);
        Assert.Same(lines, m.meshLines);
        Assert.Equal(-up, Height(6, 10), 4);
        Assert.False(Paved(3, 30));

        // With '!' the cells that level1 leaves empty are paved too.
        m.track.BuildMesh(1, "level1", '!', 0, m.curved, false, m.amplituda, m.iterator);
        Assert.True(Paved(3, 30));
        Assert.True(Paved(2, 24));
    }
}
