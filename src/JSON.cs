/*
 * Parses JSON text into nested Hashtables and ArrayLists whose leaf values are all strings, in one
 * pass over the characters. sp is a stack of containers to return to when a bracket closes; root
 * and node_list are the object and array being filled, and isarray picks which one receives a
 * finished value. Quoted text is copied as is, escapes included, so commas, brackets and escaped
 * quotes inside strings are not structure.
 */
using UnityEngine;
using System.Collections;

public class JSON:MonoBehaviour {
  public static Hashtable ParseJSON (string json) {
    Hashtable root = new Hashtable ();
    ArrayList sp = new ArrayList ();
    ArrayList node_list = new ArrayList ();
    char quote = "\""[0];
    bool inquote = false;
    bool sawquote = false;
    string curval = string.Empty;
    string curname = string.Empty;
    bool isarray = false;
    // Skipping the first and last characters drops the outer braces once the text is trimmed; e.g.
    // {"a":"1"} scans only "a":"1".
    json = json.Trim ();
    for (int i=1; i<json.Length-1; i++) {
      char c = json [i];
      if (inquote && c == "\\"[0]) {
        curval += c;
        curval += json [++i];
      } else if (c == quote) {
        if (inquote) {
          inquote = false;
          sawquote = true;
        } else {
          inquote = true;
          curval = string.Empty;
        }
      } else if (inquote) {
        curval += c;
      } else if (c == "{"[0]) {
        // An object inside an array becomes a new Hashtable appended to that array, and the array
        // is pushed to return to.
        if (isarray) {
          root = new Hashtable ();
          node_list.Add (root);
          sp.Add (node_list);
          isarray = false;
        } else {
          root [curname] = new Hashtable ();
          sp.Add (root);
          root = (Hashtable)root [curname];
          
          curname = string.Empty;
        }
      } else if (c == "["[0]) {
        if (isarray) {
          node_list.Add (new ArrayList ());
          sp.Add (node_list);
          node_list = (ArrayList)node_list [node_list.Count - 1];
        } else {
          node_list = new ArrayList ();
          sp.Add (root);
          root [curname] = node_list;
          curname = string.Empty;
        }
        isarray = true;
      } else if (c == "]"[0] || c == "}"[0]) {
        if (sawquote || curval != string.Empty) {
          if (isarray) {
            node_list.Add (curval);
          } else {
            root [curname] = curval;
            curname = string.Empty;
          }
          sawquote = false;
          curval = string.Empty;
        }
        // Pops the enclosing container and restores whether values go to a table or a list.
        object popup = sp [sp.Count - 1];
        sp.RemoveAt (sp.Count - 1);
        if (popup is Hashtable) {
          root = (Hashtable)popup;
          isarray = false;
        } else {
          node_list = (ArrayList)popup;
          isarray = true;
        }
      } else if (c == ":"[0]) {
        // A colon turns the text just read into the key for the next value.
        curname = curval;
        sawquote = false;
        curval = string.Empty;
      } else if (c == ","[0]) {
        if (sawquote || curval != string.Empty) {
          if (isarray) {
            node_list.Add (curval);
          } else {
            root [curname] = curval;
            curname = string.Empty;
          }
          sawquote = false;
          curval = string.Empty;
        }
      } else {
        // Unquoted characters but white space are appended as text, so numbers stay strings.
        if (!char.IsWhiteSpace (c)) {
          curval += c;
        }
      }
    }
    if (sawquote || curval != string.Empty) {
      if (isarray) {
        node_list.Add (curval);
      } else {
        root [curname] = curval;
        curname = string.Empty;
      }
      sawquote = false;
    }
    return root;
  }

}
