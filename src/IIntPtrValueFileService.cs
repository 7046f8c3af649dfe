/*
 * Gives IntPtr-handle access to value files and to their tables by name or index; GetVT turns a
 * handle into an IValueTable.
 */
using System;

public interface  IIntPtrValueFileService {
   IntPtr TryFile( string name);
   void ForgetFile( IntPtr p);
   void AbandonAllHandles();
   IntPtr TryTable( IntPtr vf, string name);
   IntPtr TryTableByIndex( IntPtr vf, int idx);
   IntPtr TryTrackInfoTable( string name);
   IValueTable GetVT( IntPtr p);
}
