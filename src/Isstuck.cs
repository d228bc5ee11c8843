/*
 * Decides whether any unfound word from ReadPuzzle can still be traced on the remaining letter
 * grid. init loads a grid of side level+2 into Value, keyed by row*len+column. panduan removes the
 * cleared cells, lets letters fall with gxGame, and then searches each non-empty word through
 * getword and getchar.
 */
using UnityEngine;
using System.Collections.Generic;
public class Isstuck{
	private string[] word;
	private int[] stept;
	private int len;
	private int level;
	private bool found;
	public Dictionary<int, char> Value = new Dictionary<int,char>();
	public Isstuck(int n){
		level = n;

	}
	public void init(){
		if (level == 0) {
			return;
		}
		word = ReadPuzzle.word.Split (',');
		string[] linec = ReadPuzzle.linec.Split(',');
		len = level + 2;
		// Offsets 0-2 step left and 5-7 step right, so getchar skips them on the left and right
		// edges to avoid wrapping rows.
		stept = new int[] {-1,-1+len,-1-len,len,-len,1,1+len,1-len};
		for (int k = 0; k < len; k++) {
			char[] c = linec[k].ToCharArray();
			for(int l=0;l<len;l++){
				Value[k*len+l]=c[l];
			}
		}
	}
	public void zqW(int i){
		if (level == 0) {
			return;
		}
		word [i] = string.Empty;
	}
	public bool panduan(List<int> li){
		for (int i=0; i<li.Count; i++) {
			Value.Remove(li[i]);
		}
		gxGame ();
		found = false;
		for (int i=0; i<word.Length; i++) {
			if (word[i]==string.Empty){
				continue;
			}
			getword(word[i]);
			if(found){
				return true;
			}
		}
		return false;
	}
	private void getword(string str){
		char[] cstr = str.ToCharArray ();
		List<int> lis = new List<int>(Value.Keys);
		foreach (int i in lis) {
			if(Value[i]==cstr[0]){
				// The cell leaves Value while it is on the path and is restored afterwards, so a
				// single trace never reuses a letter.
				Value.Remove(i);
				getchar(i, 0, cstr);
				Value[i] = cstr[0];
			}
		}
	}
	private void getchar(int k, int n, char[] Cstr){
		if ((n + 1) == Cstr.Length) {
			found = true;
			return;
		}
		int k1,k2;
		k1 = 0;
		k2 = 8;
		if (k % len == 0) {
			k1 = 3;
		}else if(k % len == len - 1){
			k2 = 5;
		}
		for (int j=k1; j<k2; j++) {
			int m = k+stept[j];
			if (Value.ContainsKey(m)){
				if(Value[m]==Cstr[n+1]){
					Value.Remove(m);
					getchar(m, n+1, Cstr);
					Value[m] = Cstr[n+1];
				}
			}
		}
	}
	private void gxGame(){
		for (int i=0; i<len; i++) {
			int x=0;
			int j=len*(len-1)+i;
			// Each column is scanned from the bottom; x counts the gaps seen so far, and each
			// letter falls x rows.
			while(j>-1){
				if(Value.ContainsKey(j)){
					if(x>0){
						Value.Add(j+x*len, Value[j]);
						Value.Remove(j); 
					}
				}else{
					x++;
				}
				j-=len;
			}
		}
	}
}
