/*
 * Builds a randomized list of 1080 ints from a 20 by 54 grid stored in the text resource
 * defaultGrid. generateNewSequence loads the grid and shuffles each column's values across the
 * rows. It then shuffles each row's values across the columns and returns the grid flattened row
 * by row. The shuffles only move values around, so the list holds the same values as the file.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardSequenceGenerator {

	public const int ROWS = 20;

	string[] filelines;
	int linecounter;
	string fileName = "defaultGrid";

	public List<int> generateNewSequence()
	{
		int[,] arrayGrid = new int[ROWS,54];
		ReadTextFromFile (fileName, arrayGrid);
		shuffleOne (arrayGrid);
		shuffleTwo (arrayGrid);

		List<int> pom = new List<int>();
		for (int i = 0; i < arrayGrid.GetLength(0); i++)
		{
			for (int j = 0; j < arrayGrid.GetLength(1); j++)
			{
				pom.Add(arrayGrid[i,j]);
			}
		}

		return pom;
	}

	private void shuffleOne(int[,] array)
	{
		for (int i = 0; i < array.GetLength(1); i++)
		{
			List<int> pomLista = new List<int>();
			for (int j = 0; j < array.GetLength(0); j++)
			{
				pomLista.Add(array[j,i]);
			}
			QAContainer.Shuffle(pomLista);

			for (int j = 0; j < array.GetLength(0); j++)
			{
				array[j,i] = pomLista[j];
			}
		}
	}

	private void shuffleTwo(int[,] array)
	{
		for (int i = 0; i < array.GetLength(0); i++)
		{
			List<int> pomLista = new List<int>();
			for (int j = 0; j < array.GetLength(1); j++)
			{
				pomLista.Add(array[i,j]);
			}
			QAContainer.Shuffle(pomLista);
			
			for (int j = 0; j < array.GetLength(1); j++)
			{
				array[i,j] = pomLista[j];
			}
		}
	}
	
	private void ReadTextFromFile(string fileName, int[,] arrayGrid)
	{
		TextAsset bindData = Resources.Load(fileName) as TextAsset;
		// If the resource is missing, the grid stays all zeros and the returned list is 1080
		// zeros.
		if (bindData == null)
			return;
		
		string data = bindData.text;
		filelines = data.Split( '\n' );
		
		string line;
		string[] linesfromfile;
		
		int poz = 0;
		linecounter = 0;
		
		while ((line=myReadLine()) != null)
		{
			// Each line is split on semicolons and its first 54 fields are parsed; linecounter,
			// reset above, tracks myReadLine's position in filelines.
			linesfromfile = line.Split(';');
			for(int m=0;m<arrayGrid.GetLength(1);m++)
			{
				arrayGrid[poz, m] = int.Parse(linesfromfile[m]);
			}
			poz++;
		}
	}
	
	private string myReadLine()
	{    
		if (linecounter < filelines.Length)
		{
			linecounter++;
			return filelines[linecounter - 1];
		}
		else
		{
			return null;
		}
	}

	public void printForTest(int[,] arrayGrid)
	{
		for(int i=0;i<arrayGrid.GetLength(0);i++)
		{
			string pom = string.Empty;
			for(int j=0; j<arrayGrid.GetLength(1);j++)
			{
				pom += arrayGrid[i,j] + ";";
			}
		}
	}

}
