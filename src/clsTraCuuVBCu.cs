/// <summary>
/// Carries one row of values as mutable properties with no logic: MAVB is the only int, and every
/// other member, including NGAYCN and HANXL, is a string, so any parsing or formatting happens
/// outside this class.
/// </summary>
public class clsTraCuuVBCu
    {
        /// <summary>
        /// With no constructor, this starts at 0 and every string at null until a caller assigns
        /// it.
        /// </summary>
        private int _MAVB;
        private string _SOVB;
        private string _SOVBGOC;
        private string _TENBH;
        private string _NGAYCN;
        private string _HANXL;
        private string _TRICHYEU;
        private string _TRANGTHAIVB;
        private string _NGUOIKY;
        private string _TENNN;
        /// <summary>
        /// Each property below reads and writes its backing field unchanged, with no checks.
        /// </summary>
        private string _BRNM;
        public int MAVB
        {
            get { return _MAVB; }
            set { _MAVB = value; }
        }

        public string SOVB
        {
            get { return _SOVB; }
            set { _SOVB = value; }
        }
        public string SOVBGOC
        {
            get { return _SOVBGOC; }
            set { _SOVBGOC = value; }
        }
        public string TENBH
        {
            get { return _TENBH; }
            set { _TENBH = value; }
        }
        /// <summary>
        /// Held as text rather than DateTime, so comparing two values compares characters, not
        /// dates.
        /// </summary>
        public string NGAYCN
        {
            get { return _NGAYCN; }
            set { _NGAYCN = value; }
        }
        public string HANXL
        {
            get { return _HANXL; }
            set { _HANXL = value; }
        }
        public string TRICHYEU
        {
            get { return _TRICHYEU; }
            set { _TRICHYEU = value; }
        }
        public string TRANGTHAIVB
        {
            get { return _TRANGTHAIVB; }
            set { _TRANGTHAIVB = value; }
        }
        public string NGUOIKY
        {
            get { return _NGUOIKY; }
            set { _NGUOIKY = value; }
        }
        public string TENNN
        {
            get { return _TENNN; }
            set { _TENNN = value; }
        }
        public string BRNM
        {
            get { return _BRNM; }
            set { _BRNM = value; }
        }
    }
