/*
 * XML nodes stored as Hashtables and queried with '>'-separated paths. Each segment is a key,
 * except that after a key holding a list the next segment is an index into it; e.g. "a>0>b" reads
 * list "a", takes its first node, then that node's "b".
 */
using UnityEngine;
using System.Collections;
using System;

public class XMLNode:Hashtable {
  public XMLNodeList GetNodeList (string path) {
    return (XMLNodeList)GetObject (path);
  }

  public XMLNode GetNode (string path) {
    return (XMLNode)GetObject (path);
  }

  public string GetValue (string path) {
    return GetObject (path) as string;
  }
  
  private object GetObject (string path) {
    string[] links = path.Split (">"[0]);
    XMLNode work = this;
    XMLNodeList li = null;
    bool injumptl = false;
    for (int i=0; i<links.Length; i++) {
      object o;
      if (injumptl) {
        o = work = (XMLNode)li [int.Parse (links [i])];
        injumptl = false;
      } else {
        o = work [links [i]];
        if (o is ArrayList) {
          li = (XMLNodeList)o;
          injumptl = true;
        } else {
          // A non-list value reached before the last segment ends the search early and logs the
          // path walked so far.
          if (i != links.Length - 1) {	
            string p = string.Empty;
            for (int q=0; q<=i; q++) {
              p += ">" + links [q];
            }
            Debug.Log ("xml path search truncated. Wanted: " + path + " got: " + p);
          }
          return o;
        }
      }
    }
    if (injumptl) {
      return li;
    }
    return work;
  }
}
public class XMLNodeList:ArrayList {
}
