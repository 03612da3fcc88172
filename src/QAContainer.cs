/*
 * Holds one quiz question with its answers, plus static shared state: the question map keyed by
 * code and a category color palette. The integer code packs several fields into decimal digits,
 * which the getters pull apart with arithmetic; for code 3071042 the question number is 3, the
 * category 7 and the difficulty 1. The constructor marks only the first answer as correct, and
 * getQuestion and getAnswerContent turn | separators into line breaks. readQuestionData fills
 * questionMap through QAReader, and setMap must run once before getColor, which reads colorMap.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Reflection;

public class QAContainer {

	/// <summary>
	/// An answer's text, and whether it is the correct one.
	/// </summary>
	public class Answer{
		string content;
		bool isCorrect;

		public Answer(string answer, bool good){
			content = answer;
			isCorrect = good;
		}
		/// <summary>
		/// Replaces every | with a line break and stores the result back, so later calls return the
		/// converted text unchanged; a|b becomes a and b on two lines.
		/// </summary>
		public string getAnswerContent(){
            string divider = "|";
            char[] delimiter = divider.ToCharArray();

            string[] cont;

            cont = content.Split(delimiter);
            if (cont.Length > 1) {
                content = string.Empty;
                for(int i = 0; i < cont.Length; i++) {
                    if (i < cont.Length - 1) {
                        content += cont[i] + "\n";
                    } else
                        content += cont[i];
                }
            }

			return content;
		}
		public bool isAnswerCorrect(){
			return isCorrect;
		}
	}


	/// <summary>
	/// Selects which palette setMap writes into colorMap.
	/// </summary>
	public static ColorBright colorPower;
	public static Dictionary<ColorType,Color> colorMap = new Dictionary<ColorType,Color>();
	public static Dictionary<int,QAContainer> questionMap = new Dictionary<int, QAContainer> ();

	private int code;
	private string question;
	private List<Answer> answers = new List<Answer>();

	/// <summary>
	/// The first entry of answers becomes the correct answer and the rest become wrong ones; a null
	/// entry is logged but still added.
	/// </summary>
	public QAContainer(int code, string question, string[] answers){

		setCode (code);
		setQuestion(question);

		for (int j = 0; j < answers.Length; j++) {

			if (answers [j] == null) {
				Debug.Log ("Błąd nie ma treści odpowiedzi w pytaniu: "+code);
			}

			if (j == 0) {
				this.answers.Add(new Answer(answers[j], true));
			} else
				this.answers.Add(new Answer(answers[j], false));
		}
	}


	/// <summary>
	/// A new QAReader loads files only when the map is empty or holds exactly 1080 entries. The map
	/// grows until it reaches 2160, after which no reader is created.
	/// </summary>
	public static void readQuestionData(){

		if (questionMap == null) {
			QAReader p = new QAReader ();
		} else if (questionMap.Count < 2160) {
			QAReader p = new QAReader ();
		}
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so this can run only once per colorMap. If
	/// colorPower matches none of the cases, only White is added, and getColor then throws for
	/// categories 1 to 18.
	/// </summary>
	public static void setMap(){

		switch (colorPower) {
		case ColorBright.VIVID:
			colorMap.Add (ColorType.Red, (Color32)new Color32 (255, 63, 63, 255));
			colorMap.Add (ColorType.Orange, (Color32)new Color32 (255, 124, 64, 255));
			colorMap.Add (ColorType.Yellow, (Color32)new Color32 (246,255,99,255));
			colorMap.Add (ColorType.Green, (Color32)new Color32 (79, 255, 73, 255));
			colorMap.Add (ColorType.Blue, (Color32)new Color32 (69,153,255,255));
			colorMap.Add (ColorType.Purple,(Color32)new Color32 (206,63,255,255));
			break;
		case ColorBright.DESAT:
			colorMap.Add (ColorType.Red, (Color32)new Color32 (226, 91, 91, 255));
			colorMap.Add (ColorType.Orange, (Color32)new Color32 (226, 134, 92, 255));
			colorMap.Add (ColorType.Yellow, (Color32)new Color32 (225, 232, 122, 255));
			colorMap.Add (ColorType.Green, (Color32)new Color32 (104, 228, 100, 255));
			colorMap.Add (ColorType.Blue, (Color32)new Color32 (96,155,227,255));
			colorMap.Add (ColorType.Purple,(Color32)new Color32 (191,91,226,255));
			break;
		case ColorBright.FINAL:
			colorMap.Add (ColorType.Red, (Color32)new Color32 (240, 110, 110, 255));
			colorMap.Add (ColorType.Orange, (Color32)new Color32 (240, 170, 110, 255));
			colorMap.Add (ColorType.Yellow, (Color32)new Color32 (240, 240, 130, 255));
			colorMap.Add (ColorType.Green, (Color32)new Color32 (150, 230, 130, 255));
			colorMap.Add (ColorType.Blue, (Color32)new Color32 (141, 180, 226, 255));
			colorMap.Add (ColorType.Purple,(Color32)new Color32 (190,150,220,255));
			break;
		}

        colorMap.Add(ColorType.White, Color.white);


    }

	public void setCode(int code){

		if (code == 0) {

		}
		this.code = code;
	}

	/// <summary>
	/// Index 0 is the correct answer, as built by the constructor; an index outside the list
	/// throws.
	/// </summary>
	public Answer getAnswer(int a){
		return answers [a];
	}

	public int getCode(){
		return code;
	}

	public void setQuestion(string question){

		if (question == null) {
			
		}
		this.question = question;
	}
	public string getQuestion(){

		string divider = "|";
		char[] delimiter = divider.ToCharArray();

		string[] quest;

        quest = question.Split(delimiter);
        if (quest.Length > 1) {
            question = string.Empty;
            for(int i = 0; i < quest.Length; i++) {
                if (i < quest.Length-1) {
                    question += quest[i] + "\n";
                } else
                    question += quest[i];
            }
        }

		return question;
	}
	/// <summary>
	/// The digits from the millions place up: 3071042 gives (3071042 - 71042) / 1000000 = 3.
	/// </summary>
	public int getQuestionNumber(){
		return (code - code % 1000000)/1000000;
	}
	/// <summary>
	/// The thousands digit: for 3071042, 1042 - 42 = 1000, and dividing by 1000 gives 1.
	/// </summary>
	public int getDifficulty(){
		int a = (code % 1000);
		int b = ((code % 10000) - a)/1000;
		return b;
	}
	/// <summary>
	/// Category c is the two digits above the thousands digit and counts from 1, so it is shifted
	/// down by one to index CategoryType: for 3071042, c = 7 gives index 6.
	/// </summary>
	public CategoryType getCategory(){
		int a = (code % 1000);
		int b = ((code % 10000) - a)/1000;
		int c = ((code % 1000000) - b*1000 - a)/10000;
		
		return (CategoryType)(c-1);
	}

	public string getCategoryString(){
		int a = (code % 1000);
		int b = ((code % 10000) - a)/1000;
		int c = ((code % 1000000) - b*1000 - a)/10000;

		return GetEnumDescription((CategoryType)(c-1));
	}

	/// <summary>
	/// Each block of three consecutive categories shares one palette color; c outside 1 to 18 gives
	/// white.
	/// </summary>
	public Color getColor(){
		int a = (code % 1000);
		int b = ((code % 10000) - a)/1000;
		int c = ((code % 1000000) - b*1000 - a)/10000;

		if (c >= 1 && c <= 3) {
			return colorMap [ColorType.Blue];
		} else if (c >= 4 && c <= 6) {
			return colorMap [ColorType.Green];
		} else if (c >= 7 && c <= 9) {
			return colorMap [ColorType.Orange];
		} else if (c >= 10 && c <= 12) {
			return colorMap [ColorType.Yellow];
		} else if (c >= 13 && c <= 15) {
			return colorMap [ColorType.Red];
		} else if (c >= 16 && c <= 18) {
			return colorMap [ColorType.Purple];
        }

        return Color.white;
	}

    /// <summary>
    /// Uses the same grouping as getColor but returns the color key instead of the color.
    /// </summary>
    public ColorType getEnumColor() {
        int a = (code % 1000);
        int b = ((code % 10000) - a) / 1000;
        int c = ((code % 1000000) - b * 1000 - a) / 10000;

        if (c >= 1 && c <= 3) {
            return ColorType.Blue;
        } else if (c >= 4 && c <= 6) {
            return ColorType.Green;
        } else if (c >= 7 && c <= 9) {
            return ColorType.Orange;
        } else if (c >= 10 && c <= 12) {
            return ColorType.Yellow;
        } else if (c >= 13 && c <= 15) {
            return ColorType.Red;
        } else if (c >= 16 && c <= 18) {
            return ColorType.Purple;
        }

        return ColorType.White;
    }

    /// <summary>
    /// Looks up the enum member's field by name and returns its Description attribute text, or the
    /// member name when it has none.
    /// </summary>
    public static string GetEnumDescription(Enum value)
	{
		FieldInfo fi = value.GetType().GetField(value.ToString());

		DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

		if (attributes != null && attributes.Length > 0)
			return attributes[0].Description;
		else
			return value.ToString();
	}

	/// <summary>
	/// Shuffles in place with Fisher-Yates, using cryptographic random bytes. Draws at or above the
	/// largest multiple of n that fits in a uint are redrawn, so the modulo picks each index
	/// equally often; for n = 3 that limit is 4294967295, so only uint.MaxValue is rejected.
	/// </summary>
	public static void Shuffle<T>(IList<T> list) 
	{
		using RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();

		int n = list.Count;
		while (n > 1) 
		{
			byte[] box = new byte[4];
			do provider.GetBytes(box);
			while (!(BitConverter.ToUInt32(box, 0) < n * (uint.MaxValue / n)));
			int k = (int)(BitConverter.ToUInt32(box, 0) % n);
			// After k is picked from 0 to n-1, position n-1 receives that element and stays fixed
			// from then on.
			n--;
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

}
