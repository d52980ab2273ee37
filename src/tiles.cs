/*
 * Builds a track mesh from a grid of characters held in the shared Manager.instanca. BuildMesh
 * first has PripremiLinije fill Manager.instanca.meshLines and the track size, either from a text
 * resource or, for names starting with "RND" or with no resource, from random rows. It then turns
 * every grid corner into a vertex shaped by a sine wave along the length and a curve across the
 * width. Cells matching tilechar, or every cell when tilechar is '!', get two triangles. The mesh
 * goes to the MeshFilter and MeshCollider, and banner heights and the lowest height are written
 * back to Manager.instanca.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Unity adds these components when this one is attached, so the GetComponent calls at the end of
/// BuildMesh find them.
/// </summary>
[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
[RequireComponent (typeof(MeshCollider))]
public class tiles : MonoBehaviour {

    /// <summary>
    /// Created on the first BuildMesh call and reused, cleared and refilled on each later call.
    /// </summary>
    private Mesh mesh;

    /// <summary>
    /// Fills Manager.instanca.meshLines, trackWidth and trackLenght for one level. flatness is an
    /// input that picks a variant inside some generated presets, matched against 0, 1 and 2
    /// exactly. On the generated path it is then replaced by the vertex jitter amplitude that
    /// BuildMesh uses; on the loaded path it is left as passed. levelFileName needs at least three
    /// characters, and any name reaching the generated branch needs at least five.
    /// </summary>
    void PripremiLinije(string levelFileName, char tilechar, ref float flatness) {

        TextAsset bindings;


        //Ne mozem da datoteku trazim ako je softverski generisana
        //Znam da je softverski generisana ako naziv pocinje sa "RND"
      if (levelFileName[0]=='R' && levelFileName[1]=='N' && levelFileName[2]=='D')
          bindings = null;
      else
          bindings = Resources.Load(levelFileName) as TextAsset;  
        
        // Reset first so sizes never carry over from a previous level.
        Manager.instanca.trackWidth = 0 ;
        Manager.instanca.trackLenght = 0;

        //Nadjena datoteka levelFileName
        if (bindings!=null)
        {

                Manager.instanca.meshLines = bindings.text.Split('\n');
                // Row count is one less than the element count, and width is one less than the
                // first row's length. For example, three 12-tile rows, each followed by a
                // two-character line break, split into four elements with the last one empty,
                // giving length 3 and width 12.
                Manager.instanca.trackLenght = Manager.instanca.meshLines.Length - 1;
                Manager.instanca.trackWidth = Manager.instanca.meshLines[0].Length - 1;
            
            
        }
        //Datoteka levelFileName nije nadjena
        else
        {
            // Reached for "RND" names and for any other name whose resource is missing; characters
            // 3 and 4 of the name form the preset code.
            int minLinija, maxLinija;
            float gustaPuta, probIzravnavanja;
            string triparametra = levelFileName[3]+""+levelFileName[4];
            // These defaults stay when the code matches no case. They also stay when a case's
            // flatness checks all fail, which leaves its run and density values untouched.
            Manager.instanca.trackLenght = 512;
            Manager.instanca.trackWidth = 12;
            minLinija = 1; maxLinija = 4;
            gustaPuta = 0.3f; probIzravnavanja = 0.2f;

            // Each preset sets the track size, the range for how many rows one pattern repeats
            // (minLinija to maxLinija), the chance a cell is solid (gustaPuta) and the chance of
            // vertex jitter (probIzravnavanja).
            switch (triparametra)
            {
                case "00":
                    Manager.instanca.trackLenght = 512;
                    Manager.instanca.trackWidth = 12;
                    minLinija = 10; maxLinija = 100;
                    gustaPuta = 0.6f; probIzravnavanja = 0.2f;
                    break;
                case "01":
                    Manager.instanca.trackLenght = 512;
                    Manager.instanca.trackWidth = 12;
                    if (flatness == 0)
                    {
                        minLinija = 8; maxLinija = 50;
                        gustaPuta = 0.4f; probIzravnavanja = 0.2f;
                    }
                    if (flatness == 1)
                    {
                        minLinija = 5; maxLinija = 30;
                        gustaPuta = 0.2f; probIzravnavanja = 0.001f;
                    }
                    break;
                case "02":
                    // Presets "02" to "07" double the track to 1024 rows.
                    Manager.instanca.trackLenght = 1024;
                    Manager.instanca.trackWidth = 12;
                    if (flatness == 0)
                    {
                        minLinija = 8; maxLinija = 80;
                        gustaPuta = 0.3f; probIzravnavanja = 0.1f;
                    }
                    if (flatness == 1)
                    {
                        minLinija = 5; maxLinija = 60;
                        gustaPuta = 0.2f; probIzravnavanja = 0.001f;
                    }
                    if (flatness == 2)
                    {
                        minLinija = 1; maxLinija = 5;
                        gustaPuta = 0.5f; probIzravnavanja = 0f;
                    }
                    break;
                case "03":
                    Manager.instanca.trackLenght = 1024;
                    Manager.instanca.trackWidth = 12;
                    if (flatness == 0)
                    {
                        minLinija = 10; maxLinija = 12;
                        gustaPuta = 0.2f; probIzravnavanja = 0.1f;
                    }
                    if (flatness == 1)
                    {
                        minLinija = 8; maxLinija = 15;
                        gustaPuta = 0.3f; probIzravnavanja = 0.001f;
                    }
                    if (flatness == 2)
                    {
                        minLinija = 2; maxLinija = 6;
                        gustaPuta = 0.4f; probIzravnavanja = 0f;
                    }
                    break;
                case "04":
                    Manager.instanca.trackLenght = 1024;
                    Manager.instanca.trackWidth = 12;
                    minLinija = 40; maxLinija = 50;
                    gustaPuta = 0.4f; probIzravnavanja = 0.3f;
                    break;
                case "05":
                    Manager.instanca.trackLenght = 1024;
                    Manager.instanca.trackWidth = 12;
                    if (flatness == 0)
                    {
                        minLinija = 1; maxLinija = 3;
                        gustaPuta = 0.6f; probIzravnavanja = 0.8f;
                    }
                    if (flatness == 1)
                    {
                        minLinija = 5; maxLinija = 30;
                        gustaPuta = 0.4f; probIzravnavanja = 0.001f;
                    }
                    break;
                case "06":
                    Manager.instanca.trackLenght = 1024;
                    Manager.instanca.trackWidth = 12;
                    minLinija = 20; maxLinija = 80;
                    gustaPuta = 0.75f; probIzravnavanja = 0.7f;
                    break;
                case "07":
                    Manager.instanca.trackLenght = 1024;
                    Manager.instanca.trackWidth = 12;
                    minLinija = 1; maxLinija = 8;
                    gustaPuta = 0.8f; probIzravnavanja = 0.00001f;
                    break;
                case "08":
                    // Presets "08" to "11" use 512 rows of 24 cells.
                    Manager.instanca.trackLenght = 512;
                    Manager.instanca.trackWidth = 24;
                    if (flatness == 0)
                    {
                        minLinija = 40; maxLinija = 100;
                        gustaPuta = 0.1f; probIzravnavanja = 0f;
                    }
                    if (flatness == 1)
                    {
                        minLinija = 3; maxLinija = 10;
                        gustaPuta = 0.3f; probIzravnavanja = 0.05f;
                    }
                    if (flatness == 2)
                    {
                        minLinija = 2; maxLinija = 10;
                        gustaPuta = 0.4f; probIzravnavanja = 0f;
                    }
                    break;
                case "09":
                    Manager.instanca.trackLenght = 512;
                    Manager.instanca.trackWidth = 24;
                    if (flatness == 0)
                    {
                        minLinija = 10; maxLinija = 70;
                        gustaPuta = 0.2f; probIzravnavanja = 0.05f;
                    }
                    if (flatness == 1)
                    {
                        minLinija = 1; maxLinija = 2;
                        gustaPuta = 0.4f; probIzravnavanja = 0f;
                    }
                    break;
                case "10":
                    Manager.instanca.trackLenght = 512;
                    Manager.instanca.trackWidth = 24;
                    if (flatness == 0)
                    {
                        minLinija = 2; maxLinija = 60;
                        gustaPuta = 0.2f; probIzravnavanja = 0.2f;
                    }
                    if (flatness == 1)
                    {
                        minLinija = 8; maxLinija = 15;
                        gustaPuta = 0.2f; probIzravnavanja = 0.001f;
                    }
                    if (flatness == 2)
                    {
                        minLinija = 1; maxLinija = 4;
                        gustaPuta = 0.2f; probIzravnavanja = 0.01f;
                    }
                    break;
                case "11":
                    Manager.instanca.trackLenght = 512;
                    Manager.instanca.trackWidth = 24;
                    if (flatness == 0)
                    {
                        minLinija = 2; maxLinija = 5;
                        gustaPuta = 0.3f; probIzravnavanja = 0.04f;
                    }
                    if (flatness == 1)
                    {
                        minLinija = 1; maxLinija = 2;
                        gustaPuta = 0.25f; probIzravnavanja = 0.04f;
                    }
                    break;
            }


            // The preset selector is discarded here. With probability probIzravnavanja, flatness
            // becomes a random amplitude in [0.07, 0.18]; otherwise it is 0. For "07", at 0.00001,
            // jitter almost never happens.
            flatness = 0;
            if (UnityEngine.Random.Range(0.0F, 1.0F) < probIzravnavanja)
            {
                flatness = UnityEngine.Random.Range(0.07F, 0.18F);
            }



            //Generisanje sledeceg dela puta
            string stroka = string.Empty;
            // Sized to exactly trackLenght rows, one element fewer than the loaded path produces.
            Manager.instanca.meshLines = new string[Manager.instanca.trackLenght];
            char pom;

            // Picked once per call. The integer overload of Random.Range excludes its maximum, so
            // a 1–2 range always gives 1 and every row gets a fresh pattern.
            int brojacNovogDela = UnityEngine.Random.Range(minLinija, maxLinija);
            int i = 0;
            string zapreka = string.Empty;
            // A fully solid row of trackWidth copies of tilechar, used for both ends of the track.
            for (int j= 0; j < Manager.instanca.trackWidth; j++)
            {
                zapreka = zapreka + tilechar;
            }

            for (int cnt = 0; cnt < Manager.instanca.trackLenght; cnt++)
            {
                // A new row pattern is drawn only when the counter is 0, so each pattern repeats
                // for brojacNovogDela rows. With 3, rows 0–2 share one pattern and row 3 starts
                // the next, and the counter also advances through the end rows.
                if (i == 0)
                {
                    stroka = string.Empty;

                    for (int j = 0; j < Manager.instanca.trackWidth; j++)
                    {
                        // Each cell is solid with probability gustaPuta, so 0.3 gives about 30%
                        // solid cells.
                        if (UnityEngine.Random.Range(0.0f, 1.0f)< gustaPuta)
                        {
                            pom = tilechar;
                        }
                        else
                        {
                            pom = '.';
                        }
                        stroka = stroka + pom;
                    }
                }
                i++;
                if (i == brojacNovogDela)
                {
                    //Prekid i stampanje nove damke
                    i = 0;
                }

                //Sigurnosna stampanja na pocetku
                if (cnt >= 14 && cnt <= Manager.instanca.trackLenght - 11)
                {
                    Manager.instanca.meshLines[cnt] = stroka;
                }
                else
                {
                    Manager.instanca.meshLines[cnt] = zapreka;
                }
            }
        }
    }


	/// <summary>
	/// Builds and installs the track mesh. tilesize scales both axes, curved lifts the side edges,
	/// and amplituda and iterator set the height and phase step of a wave along the length. naopako
	/// builds a mirrored copy below zero. With naopako true, PripremiLinije is skipped and the
	/// previous call's grid is reused, so a call with naopako false must come first; flatness is
	/// also forced to 0 so no jitter is added.
	/// </summary>
	public void BuildMesh (int tilesize, string levelFileName, char tilechar,float flatness,float curved,bool naopako, float amplituda, float iterator) {
		if (mesh == null) {
			mesh = new Mesh ();
		}

        if (naopako == false)
        {
            // Passed by ref so the jitter amplitude chosen for a generated level replaces the
            // caller's preset selector.
            PripremiLinije(levelFileName, tilechar, ref flatness);
        }
        else
        {
            flatness = 0.0f;
        }

        // A W×L tile grid needs (W+1)×(L+1) corner vertices and two triangles per tile. For 12×512
        // that is 13×513 = 6669 vertices and 12288 triangles, or 36864 indices.
        int tileCount = Manager.instanca.trackWidth * Manager.instanca.trackLenght;
        int triCount = tileCount * 2;
        int xcount = Manager.instanca.trackWidth + 1;
        int zcount = Manager.instanca.trackLenght + 1;
        int vertCount = xcount * zcount;


        var vertices = new Vector3[vertCount];
		var normals = new Vector3[vertCount];
		var uvs = new Vector2[vertCount];

        // Sized for every tile. Tiles left out below keep all six indices at 0, giving zero-area
        // triangles on vertex 0 that draw nothing.
        int[] triangles = new int[triCount * 3];
		int x;
		int z;

        float pom;
        float pomamplituda;
        float pom1 = 0.0f;
        double arg = 0;

        z = 0;
        for (; z < zcount; z++) {
            // The wave amplitude ramps linearly up over the first 35 rows and down over the last
            // 35; with amplituda 2, row 7 gets 2·7/35 = 0.4.
            pomamplituda = amplituda;
            if (z < 35)
            {
                pomamplituda = pomamplituda * z / 35;
            }
            if (z > zcount - 35)
            {
                pomamplituda = pomamplituda*(zcount-z) / 35;
            }
            // arg grows by iterator per row, so iterator is the phase step in radians between
            // neighbouring rows.
            pom1 = (float)Math.Sin(arg)*pomamplituda;
            arg = arg + iterator;
            x = 0;
			for (; x < xcount; x++)
            {
                if (naopako == false)
                {
                    // 1 − sin(x/(xcount−1)·π) is 1 at both side edges and 0 in the middle. With
                    // xcount 13, x = 0 gets curved and x = 6 gets 0, so the surface dips toward
                    // its centre.
                    pom = pom1 + curved * (1.0f - Mathf.Sin((float)x / (xcount - 1) * Mathf.PI));
                }
                else
                {
                    // The mirrored surface negates both terms, so it hangs below with its edges at
                    // −curved.
                    pom = - pom1 + curved * (Mathf.Sin((float)x / (xcount - 1) * Mathf.PI)-1.0f);
                }
                // Overwritten for every vertex of rows 0–2, so it ends up holding the height of
                // row 2's last column. finishBannerHeight likewise ends with the last row's last
                // column, and both are taken before the 0.4 raise and the jitter.
                if (z < 3)
                {
                    Manager.instanca.startBannerHeight = pom;
                }
                if(z>zcount-4)
                {
                    Manager.instanca.finishBannerHeight = pom;
                }
                // Only the vertex at a cell's own x and z is raised by 0.4, when that cell holds
                // the character whose code is tilechar plus 32. The first two tests keep the index
                // inside the grid, because the last vertex row and column have no cell. With
                // tilechar '!' no vertex is raised.
                if (z < zcount - 1 && x < xcount - 1 && tilechar != '!' && Manager.instanca.meshLines[z][x] == tilechar + 32)
                {
                    pom += 0.4f;
                }

                // Jitter is uniform in [−flatness, flatness]. The z spacing is also multiplied by
                // Manager.instanca.trackStretch, so rows can be spaced differently from columns.
                vertices [z * xcount + x] = new Vector3 ((x * tilesize), pom + UnityEngine.Random.Range (-flatness, flatness), z * tilesize * Manager.instanca.trackStretch);
				// A running minimum of the unjittered height, kept in Manager.instanca. It is only
				// ever lowered here, so it carries over between calls.
				if (Manager.instanca.najnizatacka > pom) {
					Manager.instanca.najnizatacka = pom;
				}
				// UVs divide by the vertex count, not count − 1, so they run from 0 to 12/13
				// across a 13-vertex row.
				uvs [z * xcount + x] = new Vector2 ((float)x / xcount, (float)z / zcount);
			}
		}

		z = 0;
		for (; z < Manager.instanca.trackLenght; z++) {
			x = 0;
            for (; x < Manager.instanca.trackWidth; x++)
            {
                // With tilechar '!' every cell is drawn, whatever the grid holds.
                if (Manager.instanca.meshLines[z][x] == tilechar || tilechar == '!' )
                {
					// Each cell owns six consecutive index slots. For width 12 (xcount 13), cell
					// z=1, x=2 has squareIndex 14 and ti 84. Its corner v = 15 gives triangles 15,
					// 28, 29 and 15, 29, 16, both with the same winding.
					int squareIndex = z * Manager.instanca.trackWidth + x;
					int ti = squareIndex * 6;
					triangles [ti] = z * xcount + x;
					triangles [ti + 2] = z * xcount + x + xcount + 1;
					triangles [ti + 1] = z * xcount + x + xcount;
					triangles [ti + 3] = z * xcount + x;
					triangles [ti + 5] = z * xcount + x + 1;
					triangles [ti + 4] = z * xcount + x + xcount + 1;
				}		
			}
		}

        MeshFilter mf = GetComponent<MeshFilter>();
        MeshCollider mc = GetComponent<MeshCollider>();

        // Cleared before the new arrays are set, so old triangle indices never point past a
        // shorter vertex array.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.normals = normals;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        // The zero normals set above are replaced here from the triangles, and the bounds are
        // recomputed for the new vertex extent.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        
        TangentSover.Solve(mesh, false);
                
        // The same Mesh goes to the renderer and the collider, so collision follows the drawn
        // surface and cells left out have no collision either.
        mf.sharedMesh = mesh;
        mc.sharedMesh = mesh;
    }
    private static Dictionary<string, int> cw;
}
