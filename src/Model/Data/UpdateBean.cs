/*
 * Serializable record of update-prompt settings: a type, US and DE titles and contents, the
 * current version, version-gap thresholds for suggested and required updates, suggestion counts
 * and an anotherapp string. Each field has Java-style get and set methods.
 */
using System;

namespace Model.Data{
	[Serializable]
	public class UpdateBean  {
		public int type;
		
		public string title_us;
		
		public string content_us;
		
		public string title_de;
		
		public string content_de;
		
		public int current_version;
		
		public int diffver_suggest_update;
		
		public int diffver_must_update;
		
		public int suggest_times;
		
		public int suggest_playcnt;
		
		public string anotherapp;
		
		/// <summary>
		/// Each getter and setter only reads or writes its public field with no checks, so using
		/// the fields directly behaves the same.
		/// </summary>
		public int getType() {
			return type;
		}
		
		public void setType(int type) {
			this.type = type;
		}
		
		public string getTitle_us(){
			return title_us;
		}
		
		public void setTitle_us(string title_us){
			this.title_us = title_us;
		}
		
		public string getContent_us(){
			return content_us;
		}
		
		public void setContent_us(string content_us){
			this.content_us = content_us;
		}
		
		public string getTitle_de(){
			return title_de;
		}
		
		public void setTitle_de(string title_de){
			this.title_de = title_de;
		}
		
		public string getContent_de(){
			return content_de;
		}
		
		public void setContent_de(string content_de){
			this.content_de = content_de;
		}
		
		public int getCurrent_version(){
			return current_version;
		}
		
		public void setCurrent_version(int current_version){
			this.current_version = current_version;
		}
		
		public int getDiffver_suggest_update(){
			return diffver_suggest_update;
		}
		
		public void setDiffver_suggest_update(int diffver_suggest_update){
			this.diffver_suggest_update = diffver_suggest_update;
		}
		
		public int getDiffver_must_update(){
			return diffver_must_update;
		}
		
		public void setDiffver_must_update(int diffver_must_update){
			this.diffver_must_update = diffver_must_update;
		}
		
		public int getSuggest_times(){
			return suggest_times;
		}
		
		public void setSuggest_times(int suggest_times){
			this.suggest_times = suggest_times;
		}
		
		public int getSuggest_playcnt(){
			return suggest_playcnt;
		}
		
		public void setSuggest_playcnt(int suggest_playcnt){
			this.suggest_playcnt = suggest_playcnt;
		}
		
		public string getAnotherapp() {
			return anotherapp;
		}
		
		public void setAnotherapp(string anotherapp) {
			this.anotherapp = anotherapp;
		}
	}
}
