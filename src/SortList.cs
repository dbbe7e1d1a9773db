/*
 * Keeps up to five ORDER BY columns in fixed slots, each with a priority where 0 sorts first and
 * -1 marks a free slot. FromString parses a clause into the slots, Add promotes or toggles a
 * column, and ToString reorders the slots by priority and writes a bracketed clause back.
 */
using System;
using System.Web.UI.WebControls;

namespace ProEdit2
{
	/// <summary>
	/// Holds a orderby-list as a list, enables add, remove and other funcitons
	/// </summary>
	internal class SortList
	{
		private SortColumn[] _Columns = new SortColumn[5];

		private SortColumn this[int x]
		{
			get
			{
				return _Columns[x];
			}
			set
			{
				_Columns[x]=value;
			}
		}

		internal SortColumn this[string x]
		{
			get
			{
				for(int i=0; i<_Columns.Length;i++)
				{
					// Names compare case-insensitively with brackets ignored, so "[Name]" finds
					// "name"; free slots have an empty name.
					if(_Columns[i].ColumnName.ToUpper().Replace("[","").Replace("]","")==x.ToUpper().Replace("[","").Replace("]",""))
						return _Columns[i];
				}
				return null;
			}
			set
			{
				for(int i=0; i<_Columns.Length;i++)
				{
					if(_Columns[i].ColumnName.ToUpper().Replace("[","").Replace("]","")==x.ToUpper().Replace("[","").Replace("]",""))
						_Columns[i]=value;
				}
			}
		}


		internal void Add(string ColName)
		{
			if(ColName.Trim()=="")
				return;

			ColName = ColName.Trim();
			ColName = ColName.Replace("[","").Replace("]","");
			
			if(this[ColName]==null)
			{
                // A new column gets priority 0 and every used slot moves down one. It takes the
                // last free slot or, when all five are used, the slot with the highest priority,
                // which drops out. E.g. A(0), B(1) plus Add("C") gives C(0), A(1), B(2).
                int lowestPri = 0;
                for(int i=0; i<_Columns.Length;i++)
                    if(_Columns[i].Pri<0)
                        lowestPri=i;
                    else
                    {
                        _Columns[i].Pri++;
                        if(_Columns[lowestPri].Pri>=0 && _Columns[i].Pri>=_Columns[lowestPri].Pri)
                            lowestPri=i;
                    }
                _Columns[lowestPri] = new SortColumn(ColName);
			}
			else
			{
				// Adding the current primary column flips its direction; adding any other one
				// moves it to 0 ascending and shifts only the slots that were ahead of it, e.g.
				// A(0), B(1), C(2) with Add("C") gives C(0), A(1), B(2).
				if(this[ColName].Pri==0)
					this[ColName].Desc=!this[ColName].Desc;
				else
				{
                    int pri = this[ColName].Pri;
                    for(int i=0; i<_Columns.Length;i++)
                    {
                        if(_Columns[i].Pri<0)
                            continue;

                        if(pri<_Columns[i].Pri)
                            continue;

                        _Columns[i].Pri++;
                    }
                    this[ColName].Pri=0;
                    this[ColName].Desc=false;
				}
			}
		}
		

		internal string ToString()
		{
			// This exchange pass leaves the slots in ascending priority, so free slots (-1) come
			// first and are skipped below.
			for(int x=0; x<_Columns.Length;x++)
				for(int i=0; i<_Columns.Length;i++)
				{
					if(_Columns[x].Pri>_Columns[i].Pri)
						continue;
					
					SortColumn t = _Columns[x];
					_Columns[x]=_Columns[i];
					_Columns[i] = t;
				}

			string result="";
			for(int i=0; i<_Columns.Length;i++)
			{
				if(_Columns[i].Pri<0) 
					continue;
				
				// Brackets are stripped and re-added around each dotted part, so dbo.Name with
				// Desc becomes [dbo].[Name] DESC; the final ", " is trimmed after the loop.
				string tempname = ((_Columns[i].ColumnName.Trim()).Replace("]","")).Replace("[","");
				tempname=tempname.Replace("].[",".");
				tempname = "[" + tempname.Replace(".","].[") + "]";
				
				result+=tempname;
				if(_Columns[i].Desc)
					result+=" DESC";
				result+=", ";
			}

			if(result!="")
				result=result.Substring(0,result.Length-2);
			return result;
		}

		internal void FromString(string orderby)
		{
			if(orderby==null)
				orderby="";
			ClearList();

			if(orderby.Trim()=="")
				return;
			
			string temp = orderby.Trim();

			string[] temparr = temp.Split(",".ToCharArray());
			for(int i=0; i<temparr.Length;i++)
			{
                temparr[i]=temparr[i].Replace("[","").Replace("]","");

                temparr[i]=temparr[i].Trim();
				// Entries past the fifth are ignored; each kept entry's priority is its position
				// in the clause.
				if(i>=_Columns.Length)
					continue;

				_Columns[i].Pri=i;
                
				if(temparr[i].ToUpper().EndsWith(" DESC"))
				{
					_Columns[i].Desc=true;
					temparr[i]=temparr[i].Substring(0,temparr[i].Length-5);
				}

				if(temparr[i].ToUpper().EndsWith(" ASC"))
				{
					_Columns[i].Desc=false;
					temparr[i]=temparr[i].Substring(0,temparr[i].Length-4);
				}

				_Columns[i].ColumnName = temparr[i].Trim();
			}
		}


		private void ClearList()
		{
			for(int i=0; i<_Columns.Length;i++)
				_Columns[i] = new SortColumn();
		}

		internal SortList()
		{
			ClearList();
		}
		

		internal SortList(string OrderBy)
		{
			this.FromString(OrderBy);
		}
		
	}
}
