/*
 * Loads question lines from text resources into QAContainer.questionMap. The constructor reads the
 * first file only into an empty map and the second only when exactly 1080 entries are present, so
 * constructing it again does not reload the files. Each line splits on semicolons into a code, the
 * question text and four answers; codes already in the map are skipped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class QAReader{
    private string[] filelines;
    int linecounter;

    public QAReader() {
        if (QAContainer.questionMap == null) {
            QAContainer.questionMap = new Dictionary<int, QAContainer>();
        }
        if (QAContainer.questionMap.Count == 0) {
            ReadQuestions("PytaniaPolskie_v3-0", QAContainer.questionMap);
        }
        Debug.Log("questionMapPL has been read, Count = " + QAContainer.questionMap.Count);
        if (QAContainer.questionMap.Count == 1080) {
            ReadQuestions("PytaniaAngielskie_v3-0", QAContainer.questionMap);
        }
        Debug.Log("questionMapEN has been read, Count = " + QAContainer.questionMap.Count);
    }

    /// <summary>
    /// Hands out the split lines one at a time and returns null after the last one, which ends the
    /// read loop.
    /// </summary>
    public string myReadLine() {
        if (linecounter < filelines.Length) {
            linecounter++;
            return filelines[linecounter - 1];
        } else
            return null;
    }


    void ReadQuestions(string fileName, Dictionary<int, QAContainer> dictionary) {
        string line;
        string[] lineSplit;
        string[] ans = new string[4];

        TextAsset txtAssets = Resources.Load(fileName) as TextAsset;
        if (txtAssets == null) return;

        string fileContent = txtAssets.text;
        filelines = fileContent.Split('\n');
        linecounter = 0;

        while ((line = myReadLine()) != null) {
            lineSplit = line.Split(';');
            for (int i = 0; i < ans.Length; i++) {
                ans[i] = lineSplit[2 + i];
            }
            int a = int.Parse(lineSplit[0]);
            if (!dictionary.ContainsKey(a))
                dictionary.Add(a, new QAContainer(a, lineSplit[1], ans));
        }
    }
}
