namespace WebRole1.LittleBlackBook.Data {
    /// <summary>
    /// There are no comments for LittleBlackBookEntities in the schema.
    /// </summary>
    public partial class LittleBlackBookEntities : global::System.Data.Services.Client.DataServiceContext {
        /// <summary>
        /// Initialize a new LittleBlackBookEntities object.
        /// </summary>
        public LittleBlackBookEntities(global::System.Uri serviceRoot) : 
                base(serviceRoot) {
            this.ResolveName = new global::System.Func<global::System.Type, string>(this.ResolveNameFromType);
            this.ResolveType = new global::System.Func<string, global::System.Type>(this.ResolveTypeFromName);
        }
        partial void OnContextCreated();
        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected global::System.Type ResolveTypeFromName(string typeName) {
            if (typeName.StartsWith("LittleBlackBookModel", global::System.StringComparison.Ordinal)) {
                return this.GetType().Assembly.GetType(string.Concat("WebRole1.LittleBlackBook.Data", typeName.Substring(20)), true);
            }
            return null;
        }
        /// <summary>
        /// Since the namespace configured for this service reference
        /// in Visual Studio is different from the one indicated in the
        /// server schema, use type-mappers to map between the two.
        /// </summary>
        protected string ResolveNameFromType(global::System.Type clientType) {
            if (clientType.Namespace.Equals("WebRole1.LittleBlackBook.Data", global::System.StringComparison.Ordinal)) {
                return ("LittleBlackBookModel." + clientType.Name);
            }
            return null;
        }
        /// <summary>
        /// There are no comments for bets in the schema.
        /// </summary>
        public global::System.Data.Services.Client.DataServiceQuery<bets> bets {
            get {
                if ((this._bets == null)) {
                    this._bets = base.CreateQuery<bets>("bets");
                }
                return this._bets;
            }
        }
        private global::System.Data.Services.Client.DataServiceQuery<bets> _bets;
        /// <summary>
        /// There are no comments for people in the schema.
        /// </summary>
        public global::System.Data.Services.Client.DataServiceQuery<people> people {
            get {
                if ((this._people == null)) {
                    this._people = base.CreateQuery<people>("people");
                }
                return this._people;
            }
        }
        private global::System.Data.Services.Client.DataServiceQuery<people> _people;
        /// <summary>
        /// There are no comments for bets in the schema.
        /// </summary>
        public void AddTobets(bets bets) {
            base.AddObject("bets", bets);
        }
        /// <summary>
        /// There are no comments for people in the schema.
        /// </summary>
        public void AddTopeople(people people) {
            base.AddObject("people", people);
        }
    }
    /// <summary>
    /// There are no comments for people in the schema.
    /// </summary>
    [global::System.Data.Services.Common.DataServiceKeyAttribute("ID")]
    public partial class people {
        /// <summary>
        /// Create a new people object.
        /// </summary>
        /// <param name="ID">Initial value of ID.</param>
        /// <param name="fname">Initial value of fname.</param>
        /// <param name="lname">Initial value of lname.</param>
        /// <param name="phonenumber">Initial value of phonenumber.</param>
        public static people Createpeople(int ID, string fname, string lname, string phonenumber) {
            people people = new people();
            people.ID = ID;
            people.fname = fname;
            people.lname = lname;
            people.phonenumber = phonenumber;
            return people;
        }
        /// <summary>
        /// There are no comments for Property ID in the schema.
        /// </summary>
        public int ID {
            get {
                return this._ID;
            }
            set {
                this.OnIDChanging(value);
                this._ID = value;
                this.OnIDChanged();
            }
        }
        private int _ID;
        partial void OnIDChanging(int value);
        partial void OnIDChanged();
        /// <summary>
        /// There are no comments for Property fname in the schema.
        /// </summary>
        public string fname {
            get {
                return this._fname;
            }
            set {
                this.OnfnameChanging(value);
                this._fname = value;
                this.OnfnameChanged();
            }
        }
        private string _fname;
        partial void OnfnameChanging(string value);
        partial void OnfnameChanged();
        /// <summary>
        /// There are no comments for Property lname in the schema.
        /// </summary>
        public string lname {
            get {
                return this._lname;
            }
            set {
                this.OnlnameChanging(value);
                this._lname = value;
                this.OnlnameChanged();
            }
        }
        private string _lname;
        partial void OnlnameChanging(string value);
        partial void OnlnameChanged();
        /// <summary>
        /// There are no comments for Property phonenumber in the schema.
        /// </summary>
        public string phonenumber {
            get {
                return this._phonenumber;
            }
            set {
                this.OnphonenumberChanging(value);
                this._phonenumber = value;
                this.OnphonenumberChanged();
            }
        }
        private string _phonenumber;
        partial void OnphonenumberChanging(string value);
        partial void OnphonenumberChanged();
    }
    /// <summary>
    /// There are no comments for bets in the schema.
    /// </summary>
    [global::System.Data.Services.Common.DataServiceKeyAttribute("id")]
    public partial class bets {
        /// <summary>
        /// There are no comments for Property id in the schema.
        /// </summary>
        public int id {
            get {
                return this._id;
            }
            set {
                this.OnidChanging(value);
                this._id = value;
                this.OnidChanged();
            }
        }
        private int _id;
        partial void OnidChanging(int value);
        partial void OnidChanged();
        /// <summary>
        /// There are no comments for Property person_id in the schema.
        /// </summary>
        public int person_id {
            get {
                return this._person_id;
            }
            set {
                this.Onperson_idChanging(value);
                this._person_id = value;
                this.Onperson_idChanged();
            }
        }
        private int _person_id;
        partial void Onperson_idChanging(int value);
        partial void Onperson_idChanged();
        /// <summary>
        /// There are no comments for Property event in the schema.
        /// </summary>
        public string @event {
            get {
                return this._event;
            }
            set {
                this.OneventChanging(value);
                this._event = value;
                this.OneventChanged();
            }
        }
        private string _event;
        partial void OneventChanging(string value);
        partial void OneventChanged();
        /// <summary>
        /// There are no comments for Property value in the schema.
        /// </summary>
        public double value {
            get {
                return this._value;
            }
            set {
                this.OnvalueChanging(value);
                this._value = value;
                this.OnvalueChanged();
            }
        }
        private double _value;
        partial void OnvalueChanging(double value);
        partial void OnvalueChanged();
    }
}
