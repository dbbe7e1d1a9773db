/*
 * Maps case-insensitive aliases to display text for the user interface. A constructor first loads
 * a built-in set for the chosen language, Norwegian, Swedish or, for any other value, English, and
 * may then overlay entries read from an XML file. SetSentence stores under the uppercased alias,
 * so later entries replace earlier ones, and GetSentence falls back to the alias itself when
 * nothing is stored.
 */
using System;
using System.Collections.Specialized;
using System.Xml;


namespace ProEdit2
{
	/// <summary>
	/// Summary description for Sentences.
	/// </summary>
	internal class Sentences
	{
		/// <summary>
		/// Keyed by uppercased alias; each key holds one text because SetSentence never adds a
		/// second value to an existing key.
		/// </summary>
		NameValueCollection SentencesCollection = new NameValueCollection();

		internal Sentences()
		{
			// Undefined matches neither Norwegian nor Swedish, so the English set is loaded.
			LoadDefaults(LanguageType.Undefined);
		}

		internal Sentences(string file)
		{
			// The file entries are read after the English defaults, so any alias they name
			// overrides the default text.
			LoadDefaults(LanguageType.English);
			LoadXml(file);
		}

		internal Sentences(LanguageType language, string file)
		{
			LoadDefaults(language);
			// A null file leaves only the built-in set; an unreadable path makes LoadXml throw out
			// of the constructor.
			if(file!=null)
				LoadXml(file);
		}

		internal Sentences(LanguageType language)
		{
			LoadDefaults(language);
		}

		internal void LoadDefaults(LanguageType language)
		{
			// The three sets differ: Err_Email exists only in the Swedish and English sets, Err_FK
			// and Err_ConnectionString only in the Norwegian and Swedish ones, and keys such as
			// Err_LoadData or Err_Tree only in English. A key absent from the loaded set comes
			// back from GetSentence as the alias itself.
			if(language==LanguageType.Norwegian)
			{
				SetSentence("All","Alle");
				SetSentence("Update","Oppdater");
				SetSentence("Cancel","Tilbake");
				SetSentence("Insert","Legg til ny rad");
				SetSentence("ConfirmDelete","Er du sikker på at du vil slette denne?");
				SetSentence("NewRecord","Ny post");
				// Placeholders are positional: this text uses only {2}, while the English version
				// uses {0}, {1} and {2}; in the error texts {0} stands for the field and {1} for a
				// character count.
				SetSentence("ShowRows","Antall {2}");
				SetSentence("Search","Søk...");
				SetSentence("EditRow","Rediger rad");
				SetSentence("DeleteRow","Slett rad");
				SetSentence("Required","Feltet er påkrevd.");
				SetSentence("First","Første");
				SetSentence("Last","Siste");
				SetSentence("Next","Neste");
				SetSentence("Prev","Forrige");
				SetSentence("UpdateRows","Lagre endringer");
				SetSentence("Password","Passord:");
				SetSentence("GenPassword","lag passord");
				SetSentence("ERROR","Feilmelding");
				SetSentence("Err_UpdateInsert","Feil i oppdateringen");
				SetSentence("Err_NorequiredEditor","Påkrevd editor ikke funnet");
				SetSentence("Err_NULLrequiredEditor","Påkrevd editor er ikke satt");
				SetSentence("Err_FK","Feil i fremmednøkkel");
				SetSentence("Err_Table","Angitt tabellnavn ikke funnet");
				SetSentence("Err_ConnectionString","Feil i tilkoblingsstrengen");
				SetSentence("ERR_NOFOREIGNKEYS","Fremmednøkkel inneholder ingen poster.");
				SetSentence("Err_Unique","Noen felter må være unike");
				SetSentence("Err_MultiSelect","Feil i primærnøkkelen eller tabellnavnet");
				SetSentence("Err_SaveFile","Kan ikke lagre filen: {0}");
				SetSentence("Err_NoRecord","Post ikke funnet.");
				SetSentence("Err_Required","Vennligst fyll inn '{0}'.");
				SetSentence("Err_Int","Feltet '{0}' er ikke et gyldig heltall.");
				SetSentence("Err_Dec","Feltet '{0}' er ikke et gyldig tall.");
				SetSentence("Err_Date","'{0}' er ikke en gyldig dato.");
				SetSentence("Err_MinLength","'{0}' må inneholde mist {1} tegn.");
				SetSentence("Err_MaxLength","'{0}' kan ikke inneholde mer enn {1} tegn.");
			}
			else if(language==LanguageType.Swedish)
			{
				SetSentence("All","Alla");
				SetSentence("Update","Uppdatera");
				SetSentence("Cancel","Avbryt");
				SetSentence("Insert","Skapa ny post");
				SetSentence("ConfirmDelete","Är du säker på att radera detta?");
				SetSentence("NewRecord","Ny post");
				SetSentence("ShowRows","Antall {2}");
				SetSentence("Search","Sök...");
				SetSentence("EditRow","Redigera rad");
				SetSentence("DeleteRow","Radera rad");
				SetSentence("Required","Fält är obligatorisk");
				SetSentence("First","Första");
				SetSentence("Last","Sista");
				SetSentence("Next","Nästa");
				SetSentence("Prev","Föregående");
				SetSentence("UpdateRows","Uppdatera ändringar");
				SetSentence("Password","Lösenord:");
				SetSentence("GenPassword","Generera lösenord");
				SetSentence("ERROR","Felmedelande");
				SetSentence("Err_UpdateInsert","Fel vid uppdatering!");
				SetSentence("Err_NorequiredEditor","Kan inte hitta obligatorisk-editor");
				SetSentence("Err_NULLrequiredEditor","Kan inte hitta obligatorisk-editor");
				SetSentence("Err_FK","Fel med främmande nyckel");
				SetSentence("Err_Table","Kan inte hitta tabell namn");
				SetSentence("Err_ConnectionString","Fel i kommunikations-sträng");
				SetSentence("ERR_NOFOREIGNKEYS","Fel med främmande nyckel");
				SetSentence("Err_Unique","Några fält måste vara unika");
				SetSentence("Err_MultiSelect","Fel vid lagring av flervalgs-information");
				SetSentence("Err_SaveFile","Kan inte lagra fil: {0}");
				SetSentence("Err_NoRecord","Kan inte hitta post");
				SetSentence("Err_Required","Vänligen fyll i '{0}'.");
				SetSentence("Err_Int","Heltals värdet i '{0}' är inte giltigt.");
				SetSentence("Err_Dec","Decimal värdet i '{0}' är inte giltigt.");
				SetSentence("Err_Date","Värdet i '{0}' är inte giltigt.");
				SetSentence("Err_MinLength","{0}' måste vara minst {1} tecken långt.");
				SetSentence("Err_MaxLength","{0}' kan inte vara längre än {1} tecken.");
				SetSentence("Err_Email","{0}' är inte ett giltigt e-post adress.");
			}
			else
			{
				SetSentence("All","All");
				SetSentence("Update","Update");
				SetSentence("Cancel","Back");
				SetSentence("Insert","Insert new record");
				SetSentence("ConfirmDelete","Are you sure you want to delete this?");
				SetSentence("NewRecord","New Record");
				SetSentence("Search","Search...");
				SetSentence("EditRow","Edit row");
				SetSentence("DeleteRow","Delete row");
				SetSentence("Required","Field is required.");
				SetSentence("First","First");
				SetSentence("Last","Last");
				SetSentence("Next","Next");
				SetSentence("Prev","Previous");
				SetSentence("UpdateRows","Update changes");
				SetSentence("ShowRows","Displaying rows {0} thru {1} of total {2}");
				SetSentence("Err_Unique","Some fields have to be unique");
				SetSentence("Password","Password:");
				SetSentence("GenPassword","generate password");
				SetSentence("ERROR","Error message");
				SetSentence("Err_NoConnectionString","Error with connection string!");
				SetSentence("Err_Table","Table name not found!");
				SetSentence("Err_LoadLanguageXML","Could not load language!");
				SetSentence("Err_LoadData","Could not load data or connect to DB!");
				SetSentence("Err_NorequiredEditor","Requirededitor not found!");
				SetSentence("Err_RequiredEditorError","Error with RequiredEditor!");
				SetSentence("Err_UpdateInsert","Error updating!");
				SetSentence("Err_Delete","Error deleting!");
				SetSentence("Err_MultiSelect","Error saving multiselect information!");
				SetSentence("Err_ForeignKey","Error with foreign key!");
				SetSentence("Err_Tree","Error with tree!");
				SetSentence("Err_SaveFile","Cannot save file: {0}!");
				SetSentence("Err_NoRecord","Record not found.");
				SetSentence("ERR_NOFOREIGNKEYS","Foreignkeys contains no records.");
				SetSentence("Err_Required","Please fill in '{0}'.");
				SetSentence("Err_Int","Integer value in '{0}' is not valid.");
				SetSentence("Err_Dec","Decimal value in '{0}' is not valid.");
				SetSentence("Err_Date","Value in '{0}' is not a valid date.");
				SetSentence("Err_MinLength","'{0}' must be at least {1} characters long.");
				SetSentence("Err_MaxLength","'{0}' can not contain more than {1} characters.");
				SetSentence("Err_Email","'{0}' is not a valid email address.");
			}
		}

		internal void SetSentence(string alias, string title)
		{
			// Keys are uppercased, so "Err_Int" and "ERR_INT" name one entry; an existing entry is
			// overwritten with Set rather than given a second value by Add.
			alias = alias.ToUpper();
			if(SentencesCollection[alias]!=null)
				SentencesCollection.Set(alias,title);
			else
				SentencesCollection.Add(alias,title);
		}
		

		internal string GetSentence(string alias)
		{
			// The lookup uses the uppercased key, but a miss returns the alias as passed, e.g.
			// GetSentence("Foo") with no entry returns "Foo", not "FOO"; a stored null also counts
			// as a miss.
			string temp= alias.ToUpper();
			if(SentencesCollection[temp]==null)
			{
				return alias;
			}
			else
			{
				return SentencesCollection[temp];
			}
		}

		/// <summary>
		/// Any element or node carrying a value attribute sets the sentence named after the node;
		/// nesting is not taken into account. The external resolver is switched off so that outside
		/// resources are not fetched. The reader is closed also when parsing throws.
		/// </summary>
		internal void LoadXml(string file)
		{
			XmlTextReader r = new XmlTextReader(file);
			try
			{
				r.XmlResolver = null;
				// Every node is visited, including end tags and text, but only those with a
				// non-empty name and a value attribute count; for <Update value="Save"/> the alias
				// UPDATE becomes Save.
				while (r.Read()) 
					if(r.GetAttribute("value")!=null && r.Name.Length>0)
						SetSentence(r.Name,r.GetAttribute("value"));
			}
			finally
			{
				r.Close();
			}
		}
	}
}
