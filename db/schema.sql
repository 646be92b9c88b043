-- Tables of the back office. PostgreSQL stands in for the Oracle server: the shared tables live in
-- schema ACCOUNT, which comes after each login's own schema on the search path.
DROP SCHEMA IF EXISTS account CASCADE;
CREATE SCHEMA account;
DO $$ BEGIN EXECUTE format('ALTER DATABASE %I SET search_path = "$user", account, public', current_database()); END $$;
SET search_path = account, public;

CREATE VIEW dual AS SELECT 'X'::varchar(1) AS dummy;

CREATE TABLE multicompany (
    firmnumber      varchar(10) PRIMARY KEY,
    firmname        varchar(100) NOT NULL,
    password        varchar(100),
    financialyear   varchar(9),
    oleclass        boolean NOT NULL DEFAULT false,
    hologinipfilter varchar(200),
    passgracedays   integer NOT NULL DEFAULT 30,
    disclaimer      text
);

CREATE TABLE usermaster (
    username       varchar(50) PRIMARY KEY,
    firmnumber     varchar(10) NOT NULL REFERENCES multicompany,
    employeeid     varchar(50),
    employeepass   varchar(100),
    lastlogin      timestamp,
    passchangedate date NOT NULL DEFAULT current_date
);

CREATE TABLE firmrights (
    firmnumber  varchar(10) NOT NULL,
    username    varchar(50) NOT NULL,
    menuname    varchar(100) NOT NULL,
    allowview   boolean NOT NULL DEFAULT true,
    allowadd    boolean NOT NULL DEFAULT false,
    allowedit   boolean NOT NULL DEFAULT false,
    allowdelete boolean NOT NULL DEFAULT false,
    PRIMARY KEY (firmnumber, username, menuname)
);

CREATE TABLE softwareinstall (
    username     varchar(50) NOT NULL,
    computername varchar(100) NOT NULL,
    ipaddress    varchar(50),
    installdate  timestamp NOT NULL DEFAULT now(),
    otpverified  varchar(1) NOT NULL DEFAULT 'N'
);

CREATE TABLE versionmaster (
    versionno   varchar(20) NOT NULL,
    versiondate timestamp NOT NULL DEFAULT now(),
    remarks     varchar(500)
);

CREATE TABLE branchmaster (
    firmnumber varchar(10) NOT NULL,
    branchcode varchar(20) NOT NULL,
    branchname varchar(100),
    regioncode varchar(20),
    PRIMARY KEY (firmnumber, branchcode)
);

CREATE TABLE clientmaster (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    clientname   varchar(100) NOT NULL,
    branchcode   varchar(20),
    familycode   varchar(20),
    regioncode   varchar(20),
    category     integer NOT NULL DEFAULT 0,
    email        varchar(100),
    pan          varchar(10),
    bankcode     varchar(20),
    bankaccount  varchar(30),
    isnri        boolean NOT NULL DEFAULT false,
    nroaccount   boolean NOT NULL DEFAULT false,
    active       boolean NOT NULL DEFAULT true,
    createddate  date NOT NULL DEFAULT current_date,
    modifieddate date,
    terminalcode varchar(20), ivrcode varchar(20), mobileno varchar(20), address varchar(200), city varchar(50), state varchar(50),
    pincode integer, dob date, brokeragecode varchar(20), remissiercode varchar(20), dealercode varchar(20), groupcode varchar(20),
    segments varchar(200), -- the client's exchange codes, comma-separated
    contractmode varchar(1), -- E electronic, P printed contracts
    isinstitution boolean NOT NULL DEFAULT false, custodiancode varchar(20),
    PRIMARY KEY (firmnumber, clientcode)
);

-- one row a trade; quantity is negative for a sale
CREATE TABLE trades (
    tradeid        serial PRIMARY KEY,
    firmnumber     varchar(10) NOT NULL,
    financialyear  varchar(9),
    exchangecode   varchar(10) NOT NULL,
    segment        varchar(10) NOT NULL DEFAULT 'CM',
    booktypecode   varchar(10),
    settlementno   integer,
    tradedate      date NOT NULL,
    clientcode     varchar(20) NOT NULL,
    branchcode     varchar(20),
    productcode    varchar(20),
    terminalcode   varchar(20),
    scripcode      varchar(20) NOT NULL,
    quantity       numeric(18,4) NOT NULL,
    rate           numeric(18,4) NOT NULL,
    brokerage      numeric(18,4) NOT NULL DEFAULT 0,
    servicetax     numeric(18,4) NOT NULL DEFAULT 0,
    trxcharges     numeric(18,4) NOT NULL DEFAULT 0,
    sebifees       numeric(18,4) NOT NULL DEFAULT 0,
    stampduty      numeric(18,4) NOT NULL DEFAULT 0,
    online         boolean NOT NULL DEFAULT false
);

-- one row a ledger posting; amount is positive for a debit, negative for a credit
CREATE TABLE ledger (
    entryid       serial PRIMARY KEY,
    firmnumber    varchar(10) NOT NULL,
    financialyear varchar(9),
    voucherno     varchar(30),
    vouchertype   varchar(10),
    voucherdate   date NOT NULL,
    clientcode    varchar(20) NOT NULL,
    exchangecode  varchar(10),
    booktypecode  varchar(10),
    settlementno  integer,
    amount        numeric(18,4) NOT NULL,
    narration     varchar(500),
    reconciled    boolean NOT NULL DEFAULT false,
    bounced       boolean NOT NULL DEFAULT false
);

CREATE TABLE settlementmaster (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    booktypecode varchar(10) NOT NULL,
    settlementno integer NOT NULL,
    startdate    date NOT NULL,
    enddate      date NOT NULL,
    payindate    date,
    payoutdate   date,
    PRIMARY KEY (firmnumber, exchangecode, booktypecode, settlementno)
);

CREATE TABLE holidaymaster (
    exchangecode varchar(10) NOT NULL,
    holidaydate  date NOT NULL,
    description  varchar(100),
    PRIMARY KEY (exchangecode, holidaydate)
);

CREATE TABLE setupparameters (
    firmnumber     varchar(10) NOT NULL,
    financialyear  varchar(9) NOT NULL,
    parametername  varchar(100) NOT NULL,
    parametervalue varchar(500),
    PRIMARY KEY (firmnumber, financialyear, parametername)
);

CREATE TABLE reportlayout (
    reportid   integer NOT NULL,
    reportname varchar(100) NOT NULL,
    username   varchar(50) NOT NULL,
    layoutdata text,
    saveddate  timestamp NOT NULL DEFAULT now(),
    PRIMARY KEY (reportid, reportname, username)
);

CREATE TABLE auditmenu (
    auditdate     timestamp NOT NULL DEFAULT now(),
    firmnumber    varchar(10),
    financialyear varchar(9),
    operator      varchar(50),
    menuname      varchar(100),
    operation     varchar(20)
);

CREATE TABLE auditdatabase (
    auditdate timestamp NOT NULL DEFAULT now(),
    operator  varchar(50),
    tablename varchar(100),
    operation varchar(20),
    oldvalue  text,
    newvalue  text
);

CREATE TABLE auditbranchmaster (
    auditdate  timestamp NOT NULL DEFAULT now(),
    operator   varchar(50),
    branchcode varchar(20),
    fieldname  varchar(100),
    oldvalue   varchar(500),
    newvalue   varchar(500)
);

-- status: P pending, A processed
CREATE TABLE paymentrequest (
    requestid     serial PRIMARY KEY,
    firmnumber    varchar(10) NOT NULL,
    financialyear varchar(9),
    clientcode    varchar(20) NOT NULL,
    productcode   integer NOT NULL DEFAULT 0,
    amount        numeric(18,4) NOT NULL,
    remarks       varchar(500),
    entrydoneat   varchar(50),
    optioncalled  varchar(50),
    requestdate   timestamp NOT NULL DEFAULT now(),
    status        varchar(1) NOT NULL DEFAULT 'P',
    processdate   timestamp
);

CREATE TABLE jobscheduler (
    jobname    varchar(100) PRIMARY KEY,
    joburl     varchar(500) NOT NULL,
    startdate  date,
    jobhour    integer,
    jobminute  integer,
    username   varchar(50),
    password   varchar(100),
    datastring varchar(100),
    frequency  varchar(20),
    ftplocation varchar(500),
    ftpusername varchar(100),
    ftppassword varchar(100)
);

-- Margin funding rows saved by LD_MarginFundingSave: one row a client and scrip funded on a date under a product group.
CREATE TABLE marginfunding (
    firmnumber    varchar(10) NOT NULL,
    financialyear varchar(9),
    fundingdate   date NOT NULL,
    productgroup  integer NOT NULL DEFAULT 0,
    clientcode    varchar(20) NOT NULL,
    scripcode     varchar(20) NOT NULL,
    quantity      numeric(18,4) NOT NULL,
    rate          numeric(18,4) NOT NULL DEFAULT 0,
    fundedamount  numeric(18,4) NOT NULL DEFAULT 0,
    optiontype    varchar(20),
    createdby     varchar(50),
    createdon     timestamp NOT NULL DEFAULT now(),
    PRIMARY KEY (firmnumber, fundingdate, productgroup, clientcode, scripcode)
);

-- One row a run of the automatic ledger interface (LD_AutoPSGLInterface): the file written and whom to mail it to.
CREATE TABLE psglinterfacerun (
    runid         serial PRIMARY KEY,
    firmnumber    varchar(10),
    fromdate      date,
    todate        date,
    filename      varchar(200),
    totalrows     integer NOT NULL DEFAULT 0,
    sendemaildet  varchar(1000),
    runby         varchar(50),
    runon         timestamp NOT NULL DEFAULT now()
);

-- Reports (bllService1.Reports.cs): the debit/credit analysis rows that LD_DebtCrdtSave keeps,
-- one row a firm, analysis date and client; saving the same client and date again replaces the row.
CREATE TABLE debtcrdtanalysis (
    firmnumber      varchar(10) NOT NULL,
    financialyear   varchar(9),
    transactiondate date NOT NULL,
    clientcode      varchar(20) NOT NULL,
    amount          numeric(18,4) NOT NULL,
    remarks         varchar(500),
    datacriteria    varchar(200),
    sebiage         integer NOT NULL DEFAULT 0,
    savedby         varchar(50),
    saveddate       timestamp NOT NULL DEFAULT now(),
    PRIMARY KEY (firmnumber, transactiondate, clientcode)
);

-- MasterService: masters that several of its parts read.
-- exchanges
CREATE TABLE exchangemaster (
    exchangecode varchar(10) PRIMARY KEY,
    exchangename varchar(100),
    segment      varchar(10) NOT NULL DEFAULT 'CM'
);
-- products
CREATE TABLE productmaster (
    productcode integer PRIMARY KEY,
    productname varchar(100) NOT NULL,
    optiontype  varchar(20) -- the option type (screen) it is offered on; null for all
);
-- securities
CREATE TABLE scripmaster (
    scripcode    varchar(20) PRIMARY KEY,
    scripname    varchar(100) NOT NULL,
    isin         varchar(12),
    exchangecode varchar(10)
);
-- the firm's banks
CREATE TABLE bankmaster (
    firmnumber varchar(10) NOT NULL,
    bankcode   varchar(20) NOT NULL,
    bankname   varchar(100),
    fibsacct varchar(20), address1 varchar(100), address2 varchar(100), address3 varchar(100), city varchar(50),
    pincode integer, accountnolength integer, paymentmode varchar(20), odinbankcode varchar(20), clientcode varchar(20),
    mapping integer, dualmapping integer, atombank integer, atombankcode varchar(20), commonifsccode varchar(11),
    alphaacc varchar(1), asbabank varchar(1), rtgsamount integer,
    PRIMARY KEY (firmnumber, bankcode)
);
-- clients' bank accounts
CREATE TABLE clientbankaccount (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    bankcode   varchar(20) NOT NULL,
    accountno  varchar(30) NOT NULL,
    ifsccode   varchar(11),
    accounttype varchar(10),
    isdefault  boolean NOT NULL DEFAULT false,
    PRIMARY KEY (firmnumber, clientcode, accountno)
);

-- MasterService masters, part 1
-- an exchange's parameters; pendingvalue is a maker's change awaiting the checker
CREATE TABLE exchangeparameter (
    exchangecode   varchar(10) NOT NULL,
    parametername  varchar(100) NOT NULL,
    parametervalue varchar(500),
    pendingvalue   varchar(500),
    makerid        integer,
    madeby         varchar(50),
    PRIMARY KEY (exchangecode, parametername)
);
CREATE TABLE pledgeemaster (
    pledgeecode varchar(20) PRIMARY KEY,
    pledgeename varchar(100) NOT NULL,
    dpid        varchar(20),
    boid        varchar(20)
);
-- a derivative's margins from appdate on
CREATE TABLE derivativemvm (
    exchangecode    varchar(10) NOT NULL,
    securitycode    varchar(20) NOT NULL,
    appdate         date NOT NULL,
    margin          numeric(18,4) NOT NULL DEFAULT 0,
    additionallong  numeric(18,4) NOT NULL DEFAULT 0,
    additionalshort numeric(18,4) NOT NULL DEFAULT 0,
    speciallong     numeric(18,4) NOT NULL DEFAULT 0,
    specialshort    numeric(18,4) NOT NULL DEFAULT 0,
    expirydate      date,
    asmmargin       numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (exchangecode, securitycode, appdate)
);
CREATE TABLE amlprofile (
    profilecode varchar(20) PRIMARY KEY,
    description varchar(100),
    risklevel   integer NOT NULL DEFAULT 0
);
-- one row a firm: SetSoftwareBehaviour's values, each in the column its parameter names
CREATE TABLE softwarebehaviour (
    firmnumber varchar(10) PRIMARY KEY,
    pancompulsory integer, thirdpartycheque integer, checkduplicatereceiptcheque integer, currencyminimum integer,
    derivativesminimum integer, incdecmarketrate numeric(18,4), incdecbrokerage numeric(18,4),
    incdecnetrate numeric(18,4), htmlpassword integer, turnbrokminimum integer, usepanaspassword integer,
    institutionrateupdate integer, disallowcashinstrate integer, disallowfoinstrate integer,
    flashzerobrokerage integer, bseautocustodian integer, runturnforinstitution integer,
    clientexternalinterface integer, restrictacctaccess integer, chkmakerreceiptatho integer,
    chkmakerpaymentatho integer, statestampcharges integer, graceonrunning integer, maxbrokallowed numeric(18,4),
    checkerallowdelete integer, dratleastavg integer, promarkup numeric(18,4), includebf integer,
    panconfirmation integer, inclglobbrok integer, foallownegative integer, generateclientcode integer,
    financedrcolorindicator varchar(200), financecrcolorindicator varchar(200), pancategorywise integer,
    printreceiptvoucher integer, printpaymentvoucher integer, printjournalvoucher integer,
    chkmakerjournalatho integer, exchangelogooptional integer, generatefamilycode integer, hostname varchar(200),
    loginuser varchar(200), loginpassword varchar(200), portnumber integer, splitspanmvm integer,
    ignorepostingofcharges integer, ignorefirmname integer, kycnumberofdays integer, ccmcheckermaker integer,
    daysbeforevalidity integer, runsepformut integer, smtpserver varchar(200), smtploginname varchar(200),
    smtploginpassword varchar(200), smtpportnumber integer, unrealizedcredit numeric(18,4),
    contractautosequencenumber integer, useinldftptransfer integer, globalbentopoolchg numeric(18,4),
    offmarketchg numeric(18,4), intsettlechg numeric(18,4), panverifaddr varchar(200),
    globalproductcharge integer, jvsegment integer, nallowotherincomeinmis integer, hostname1 varchar(200),
    loginuser1 varchar(200), loginpassword1 varchar(200), portnumber1 integer, ntplus2ageing integer,
    ntdspercentage numeric(18,4), dclientvalidcutoffdate date, ncclposting integer, nsplclicustodian integer,
    cqrcodeprovider varchar(200), nmultidpotp integer, nmfsttdisplay integer, nglobalsubposting integer,
    nrunlotforinstitution integer, ncoomclrcccashfo integer, nsameonlineintrabrok integer,
    nprofeeonsubbrok integer, nproductmtfpledge integer, ndayduplicateutrno integer, ninterestsubbrok integer,
    nonetoonejv integer, ninstshortcodefield integer, nfastpaymentimport integer, nignorebrokonzerorate integer,
    nbilltriggerdisable integer, nprocfeeacross integer, nignorezerofinposting integer,
    norderbrokacrosstran integer, ndpcasperccvaluation integer, nonesidetimewise integer
);

-- terminals, with the split and login message that setTerm saves
CREATE TABLE terminalmaster (
    firmnumber    varchar(10) NOT NULL,
    terminalcode  varchar(20) NOT NULL,
    terminalname  varchar(100),
    exchangecode  varchar(10),
    branchcode    varchar(20),
    clientcode    varchar(20),
    splitterminal varchar(20),
    splitpercent  numeric(18,4),
    loginmessage  varchar(500),
    PRIMARY KEY (firmnumber, terminalcode)
);

CREATE TABLE filedirectory (
    firmnumber    varchar(10) NOT NULL,
    filetype      varchar(50) NOT NULL,
    directorypath varchar(500),
    PRIMARY KEY (firmnumber, filetype)
);

-- one row for each lookup value selected for a category ('' when none is)
CREATE TABLE rmscatlookup (
    firmnumber   varchar(10) NOT NULL,
    categorycode varchar(20) NOT NULL,
    categoryname varchar(100),
    lookupcode   varchar(20) NOT NULL DEFAULT '',
    PRIMARY KEY (firmnumber, categorycode, lookupcode)
);

CREATE TABLE rmschildcat (
    firmnumber   varchar(10) NOT NULL,
    childcode    varchar(20) NOT NULL,
    categorycode varchar(20) NOT NULL,
    childname    varchar(100),
    PRIMARY KEY (firmnumber, childcode)
);

CREATE TABLE notesprefixmaster (
    firmnumber     varchar(10) NOT NULL,
    exchangecode   varchar(10) NOT NULL,
    booktypecode   varchar(10) NOT NULL,
    groupcode      varchar(10) NOT NULL,
    settlementno   integer NOT NULL,
    billprefix     varchar(10),
    contractprefix varchar(10),
    deliveryprefix varchar(10),
    PRIMARY KEY (firmnumber, exchangecode, booktypecode, groupcode, settlementno)
);

CREATE TABLE ctclterminal (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    terminal     varchar(20) NOT NULL,
    terminalid   varchar(20),
    clientcode   varchar(20),
    dealercode   varchar(20),
    PRIMARY KEY (firmnumber, exchangecode, terminal)
);
CREATE TABLE riskprofile (
    firmnumber       varchar(10) NOT NULL,
    riskprofilecode  integer NOT NULL,
    bhaircutlevel1   numeric(18,4) NOT NULL DEFAULT 0,
    bhaircutlevel2   numeric(18,4) NOT NULL DEFAULT 0,
    bhaircutlevel3   numeric(18,4) NOT NULL DEFAULT 0,
    ahaircutlevel1   numeric(18,4) NOT NULL DEFAULT 0,
    ahaircutlevel2   numeric(18,4) NOT NULL DEFAULT 0,
    ahaircutlevel3   numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, riskprofilecode)
);
CREATE TABLE chequebook (
    firmnumber   varchar(10) NOT NULL,
    bankcode     varchar(20) NOT NULL,
    fromchequeno integer NOT NULL,
    tochequeno   integer NOT NULL,
    PRIMARY KEY (firmnumber, bankcode, fromchequeno)
);
CREATE TABLE commoditystamp (
    firmnumber    varchar(10) NOT NULL,
    exchangecode  varchar(10) NOT NULL,
    statecode     varchar(10) NOT NULL,
    commoditycode varchar(20) NOT NULL,
    stamprate     numeric(18,6) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, exchangecode, statecode, commoditycode)
);
-- clientcode '' holds an exchange's rates for all clients
CREATE TABLE statestamp (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL DEFAULT '',
    statecode    varchar(10) NOT NULL,
    stamprate    numeric(18,6) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, exchangecode, clientcode, statecode)
);
-- journal vouchers billed in a state; invoiceno is set when they are numbered
CREATE TABLE jvinvoice (
    firmnumber  varchar(10) NOT NULL,
    voucherno   varchar(30) NOT NULL,
    voucherdate date NOT NULL,
    statecode   varchar(10) NOT NULL,
    amount      numeric(18,4) NOT NULL DEFAULT 0,
    invoiceno   integer,
    PRIMARY KEY (firmnumber, voucherno)
);
-- stock pledged to a pledgee; unmarked once released
CREATE TABLE pledgestock (
    pledgeid      serial PRIMARY KEY,
    firmnumber    varchar(10) NOT NULL,
    pledgecode    varchar(20) NOT NULL,
    clientcode    varchar(20) NOT NULL,
    scripcode     varchar(20) NOT NULL,
    quantity      numeric(18,4) NOT NULL,
    marginaccount boolean NOT NULL DEFAULT false,
    unmarked      boolean NOT NULL DEFAULT false
);
CREATE TABLE branchgroup (
    firmnumber     varchar(10) NOT NULL,
    ctclbranchcode varchar(20) NOT NULL,
    admingroupcode varchar(20) NOT NULL,
    PRIMARY KEY (firmnumber, ctclbranchcode)
);
CREATE TABLE ctclip (
    firmnumber varchar(10) NOT NULL,
    branchcode varchar(20) NOT NULL,
    ipaddress  varchar(45) NOT NULL,
    PRIMARY KEY (firmnumber, ipaddress)
);

-- who approves for each option provider
CREATE TABLE approvingperson (
    firmnumber     varchar(10) NOT NULL,
    optionprovider integer NOT NULL,
    regionhead     varchar(50),
    rmchead        varchar(50),
    ceohead        varchar(50),
    stockhead      varchar(50),
    PRIMARY KEY (firmnumber, optionprovider)
);
-- cheque return reasons: the status after each presentation, the final one
CREATE TABLE chequereturncode (
    returncode    varchar(10) PRIMARY KEY,
    statusi       varchar(50),
    statusii      varchar(50),
    statusiii     varchar(50),
    finalstatus   varchar(50),
    defaultstatus integer NOT NULL DEFAULT 0
);
CREATE TABLE chequebouncebox (
    firmnumber          varchar(10) NOT NULL,
    boxseries           varchar(20) NOT NULL,
    boxfull             integer NOT NULL DEFAULT 0,
    totalentriesallowed integer NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, boxseries)
);
CREATE TABLE subproductmaster (
    firmnumber     varchar(10) NOT NULL,
    productcode    integer NOT NULL,
    subproductcode varchar(20) NOT NULL,
    subproductname varchar(100),
    PRIMARY KEY (firmnumber, productcode, subproductcode)
);
CREATE TABLE couriermaster (
    couriercode varchar(20) PRIMARY KEY,
    couriername varchar(100) NOT NULL
);
CREATE TABLE courierdispatch (
    firmnumber   varchar(10) NOT NULL,
    couriercode  varchar(20) NOT NULL,
    podnumber    varchar(30) NOT NULL,
    dispatchdate date NOT NULL,
    clientcode   varchar(20),
    PRIMARY KEY (firmnumber, couriercode, podnumber)
);
-- charge codes by type: 'B' brokerage, 'E' extra charges, 'M' margin
CREATE TABLE chargemaster (
    chargecode varchar(20) PRIMARY KEY,
    chargename varchar(100),
    chargetype varchar(1) NOT NULL DEFAULT 'M'
);
-- the percentage of each exchange's SPAN margin that a charge code picks up
CREATE TABLE spanpickup (
    chargecode   varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    percentage   numeric(9,4) NOT NULL DEFAULT 100,
    PRIMARY KEY (chargecode, exchangecode)
);
CREATE TABLE spanshortfall (
    chargecode       varchar(20) PRIMARY KEY,
    shortfallpercent numeric(9,4) NOT NULL
);
-- a client's own valuation percentage of a scrip
CREATE TABLE scripvaluation (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    scripcode  varchar(20) NOT NULL,
    valuation  numeric(9,4) NOT NULL,
    PRIMARY KEY (firmnumber, clientcode, scripcode)
);
-- a client's brokerage ('B') or extra charges ('E') code for a product, from a date
CREATE TABLE brokeragevariation (
    firmnumber  varchar(10) NOT NULL,
    clientcode  varchar(20) NOT NULL,
    productcode integer NOT NULL,
    chargetype  varchar(1) NOT NULL,
    chargecode  varchar(20) NOT NULL,
    fromdate    date,
    PRIMARY KEY (firmnumber, clientcode, productcode, chargetype)
);

-- a client's user-defined fields, with its volume and broker codes
CREATE TABLE clientuserdefined (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    field1     varchar(100),
    field2     varchar(100),
    field3     varchar(100),
    volumecode varchar(20),
    brokercode varchar(20),
    PRIMARY KEY (firmnumber, clientcode)
);
CREATE TABLE clientdpaccount (
    firmnumber    varchar(10) NOT NULL,
    clientcode    varchar(20) NOT NULL,
    dpid          varchar(20) NOT NULL,
    beneficiaryid varchar(20) NOT NULL,
    isdefault     boolean NOT NULL DEFAULT false,
    PRIMARY KEY (firmnumber, clientcode, dpid, beneficiaryid)
);
CREATE TABLE clientguardian (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    guardianname varchar(100) NOT NULL,
    relation     varchar(30),
    guardianpan  varchar(10),
    PRIMARY KEY (firmnumber, clientcode)
);
CREATE TABLE familymaster (
    firmnumber varchar(10) NOT NULL,
    familycode varchar(20) NOT NULL,
    familyname varchar(100),
    branchcode varchar(20),
    segments varchar(200), -- the exchange codes active for the family, comma-separated
    PRIMARY KEY (firmnumber, familycode)
);
-- status P pending, A approved, R rejected; esignedstatus Y/N
CREATE TABLE rekycrequest (
    requestno       serial PRIMARY KEY,
    firmnumber      varchar(10) NOT NULL,
    clientcode      varchar(20) NOT NULL,
    requesttype     varchar(20) NOT NULL,
    requestdate     date NOT NULL DEFAULT current_date,
    requeststatus   char(1) NOT NULL DEFAULT 'P',
    esignedstatus   char(1) NOT NULL DEFAULT 'N',
    mobile          varchar(15),
    email           varchar(100),
    addresstype     varchar(10),
    address         varchar(200),
    city            varchar(50),
    pincode         varchar(10),
    bankcode        varchar(20),
    accountno       varchar(30),
    ifsccode        varchar(11),
    dpid            varchar(20),
    beneficiaryid   varchar(20),
    rejectionreason varchar(200),
    actionby        varchar(30),
    actiondate      timestamp
);
CREATE TABLE rekycdocument (
    requestno integer NOT NULL REFERENCES rekycrequest ON DELETE CASCADE,
    docno     integer NOT NULL,
    doctype   varchar(20) NOT NULL,
    filename  varchar(100),
    content   bytea,
    PRIMARY KEY (requestno, docno)
);
CREATE TABLE ekychelperfile (
    firmnumber varchar(10) NOT NULL,
    filetype   varchar(20) NOT NULL,
    filename   varchar(200),
    remarks    varchar(200),
    PRIMARY KEY (firmnumber, filetype)
);
CREATE TABLE clientspectemplate (
    firmnumber    varchar(10) NOT NULL,
    templatecode  varchar(20) NOT NULL,
    templatename  varchar(100),
    exchangecode  varchar(10),
    brokerageperc numeric(10,4),
    minbrokerage  numeric(12,2),
    PRIMARY KEY (firmnumber, templatecode)
);
CREATE TABLE derivativemaster (
    internalcode varchar(20) PRIMARY KEY, scripname varchar(100), scripcode varchar(20), demat varchar(1),
    instrutype varchar(10), multiplier integer, expirydate date, foperiod integer, cashsearchcode varchar(20),
    baseunit integer, unitofmeasurement varchar(20), unitoftrading varchar(20), tradeablelot bigint,
    pricenumerator numeric, pricedenominator numeric, generalnumerator numeric, generaldenominator numeric,
    bloombergcode varchar(30), cusipcode varchar(30), seedolcode varchar(30), reuterscode varchar(30),
    commodityt2t integer, excludestt varchar(1), exchstockdetail varchar(50), rssfee integer, agricommodity integer,
    commoditygroup varchar(20), physical integer, shortscripname varchar(30), exchangetoken varchar(20),
    clearingcode varchar(20), bseftradingcode varchar(20)
);

CREATE TABLE rtgsbankmaster (
    ifsccode varchar(11) PRIMARY KEY,
    bankname varchar(100) NOT NULL,
    branch   varchar(100),
    city     varchar(50),
    state    varchar(50),
    address  varchar(300),
    micrcode varchar(9)
);
-- the bank that pays out for a branch (or the head office)
CREATE TABLE paymentdetermination (
    firmnumber varchar(10) NOT NULL,
    branchcode varchar(20) NOT NULL,
    bankcode   varchar(20) NOT NULL,
    PRIMARY KEY (firmnumber, branchcode)
);
-- dealers of the from-branch may deal for the to-branch until the validity date
CREATE TABLE exceptionaldealerbranch (
    firmnumber   varchar(10) NOT NULL,
    frombranch   varchar(20) NOT NULL,
    tobranch     varchar(20) NOT NULL,
    validitydate date NOT NULL,
    PRIMARY KEY (firmnumber, frombranch, tobranch)
);
CREATE TABLE investorgroup (
    firmnumber varchar(10) NOT NULL,
    groupid    varchar(20) NOT NULL,
    groupname  varchar(100) NOT NULL,
    address    varchar(300),
    city       varchar(50),
    pincode    integer,
    state      varchar(50),
    country    varchar(50),
    telephone  varchar(30),
    fax        varchar(30),
    email      varchar(100),
    pan        varchar(10),
    mobile     varchar(20),
    PRIMARY KEY (firmnumber, groupid)
);
-- SetExcWiseSetupParam's values, one row a firm, exchange and operation; columns named as its arguments
CREATE TABLE exchangesetup (
    firmnumber varchar(10) NOT NULL,
    cexchangecode varchar(10) NOT NULL, coperation varchar(20) NOT NULL, creinitializedcontracton text, creinitializedbill text,
    cmainmember text, cmembershipcode text, cauthorizedsignatory1 text, cauthorizedsignatory2 text, csebiregistrationnumber text,
    nservicetax numeric(18,4), ndeliveryturnovertax numeric(18,4), njobbingturnovertax numeric(18,4), nothercharges numeric(18,4), cstampon text,
    njobstampcharges numeric(18,4), ccarryforwardtaxes text, cservicetaxheader text, cturnoverjobtaxheader text,
    cturnoverdeltaxheader text, cotherheader text, cstampheader text, cnsdlclientid text, croundofftax text, cfayear text,
    cfuturesclearingcode text, cdadlaonrealized text, cnsdldccode text, ccdsldpid text, ccdsldpcode text,
    cbrokerageservtaxincl text, cclubtrade text, cclublevel text, npreftouse integer, cparentbrokerclubtrade text,
    nderivativesothercharges numeric(18,4), nderivativesstampcharges numeric(18,4), nfuturescharges numeric(18,4), cotherchargesinrs text,
    cstampchargesinrs text, ctochargesinrs text, ccbbldpid text, cenableaddition text, ndeliverystampcharges numeric(18,4),
    ccontractbillcombine text, cautocreateseries text, ctochargeonstkprem text, cprintbalance text, cautocreatescrip text,
    ccdslprincipalaccount text, cnsdlcmbpid text, cothercmbpid text, ctaxesonmarketrate text, callowcustodianmarkup text,
    cservicetaxregistrationnumber text, cearlypayinaccountnumber text, cinternalterminal text, cignoretaxesoncloseout text,
    nbatid integer, ccdslclearingmemberid text, nsttexcashjob numeric(18,4), nsttexcashdel numeric(18,4), nsttexfutjob numeric(18,4),
    csttcashdelheader text, csttcashjobheader text, csttderjobheader text, coddlotdelcharge text, ntminus integer,
    cglobalmarginseperate text, cmapinid text, cdirector1 text, cdirector2 text, cdirector3 text, cdirector4 text,
    cdirector5 text, cauthorizedsignatory3 text, cauthorizedsignatory4 text, njobstampocharges numeric(18,4),
    ndeliverystampocharges numeric(18,4), nfuturesowncharges numeric(18,4), cignorebillcharges text, nopttot numeric(18,4),
    cbookequalbrokerage text, cfmcmembership text, ctradingmemberexist text, ncesscharges numeric(18,4), nservtaxonturn integer,
    nservtaxonothers integer, ccomplianceofficer text, ccomplianceemailid text, ccompliancecontact text,
    cexchangeemailid text, dverifieddate date, nverified integer, nvatcharges numeric(18,4), cvatheader text,
    PRIMARY KEY (firmnumber, cexchangecode, coperation)
);
-- a security's own valuation rate and haircut; rowid stands for Oracle's ROWID, which UpDelDistinctValuation names
CREATE TABLE distinctvaluation (
    rowid         serial PRIMARY KEY,
    firmnumber    varchar(10) NOT NULL,
    scripcode     varchar(20) NOT NULL,
    valuationrate numeric(18,4) NOT NULL DEFAULT 0,
    haircut       numeric(18,4) NOT NULL DEFAULT 0
);
CREATE TABLE corporatectcldealer (
    firmnumber varchar(10) NOT NULL,
    dealercode varchar(20) NOT NULL,
    groupcode  varchar(20) NOT NULL,
    PRIMARY KEY (firmnumber, dealercode)
);
-- concatestring: the template's risk preferences in one string, which CheckConcateString looks up
CREATE TABLE ftprefrisktemplate (
    firmnumber   varchar(10) NOT NULL,
    templatecode varchar(20) NOT NULL,
    templatename varchar(100),
    concatestring varchar(1000) NOT NULL,
    PRIMARY KEY (firmnumber, templatecode)
);
-- the text of a firm's account opening letter
CREATE TABLE accountletter (
    firmnumber varchar(10) PRIMARY KEY,
    document   text
);

-- depository participants (kind 'D') and brokers (kind 'B')
CREATE TABLE dpmaster (
    firmnumber varchar(10) NOT NULL,
    kind       varchar(1) NOT NULL,
    dpcode     varchar(20) NOT NULL,
    dpname     varchar(100) NOT NULL,
    depository varchar(10),
    dpid       varchar(20),
    sebiregno  varchar(30),
    PRIMARY KEY (firmnumber, kind, dpcode)
);
CREATE TABLE debarredentity (
    firmnumber   varchar(10) NOT NULL,
    pan          varchar(10) NOT NULL,
    entityname   varchar(100) NOT NULL,
    orderno      varchar(50),
    orderdate    date,
    debarreduntil date,
    PRIMARY KEY (firmnumber, pan)
);
CREATE TABLE isinmaster (
    isin         varchar(12) PRIMARY KEY,
    companyname  varchar(100) NOT NULL,
    securitytype varchar(20),
    facevalue    numeric(18,4)
);
-- delivery instruction slip books issued to clients
CREATE TABLE slipbookmaster (
    firmnumber varchar(10) NOT NULL,
    depository varchar(10) NOT NULL,
    booktype   varchar(10) NOT NULL,
    bookno     varchar(20) NOT NULL,
    slipfrom   integer NOT NULL,
    slipto     integer NOT NULL,
    clientcode varchar(20),
    PRIMARY KEY (firmnumber, depository, bookno)
);
CREATE TABLE voucherseries (
    firmnumber  varchar(10) NOT NULL,
    bankcode    varchar(20) NOT NULL,
    vouchertype varchar(10) NOT NULL,
    prefix      varchar(10) NOT NULL,
    startno     integer NOT NULL,
    endno       integer,
    PRIMARY KEY (firmnumber, bankcode, vouchertype)
);
CREATE TABLE branchctcllimit (
    firmnumber    varchar(10) NOT NULL,
    branchcode    varchar(20) NOT NULL,
    exchangecode  varchar(10) NOT NULL,
    segment       varchar(10) NOT NULL DEFAULT 'CM',
    buylimit      numeric(18,4) NOT NULL DEFAULT 0,
    selllimit     numeric(18,4) NOT NULL DEFAULT 0,
    netlimit      numeric(18,4) NOT NULL DEFAULT 0,
    effectivedate date NOT NULL DEFAULT current_date,
    PRIMARY KEY (firmnumber, branchcode, exchangecode, segment)
);

-- MasterService masters, part 2
CREATE TABLE neatterminal (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    terminalid   varchar(20) NOT NULL,
    branchcode   varchar(20),
    userid       varchar(20),
    PRIMARY KEY (firmnumber, exchangecode, terminalid)
);
CREATE TABLE nbfcpoaslipbook (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    bookno     varchar(20) NOT NULL,
    fromslip   integer NOT NULL DEFAULT 0,
    toslip     integer NOT NULL DEFAULT 0,
    issuedate  date NOT NULL DEFAULT current_date,
    PRIMARY KEY (firmnumber, clientcode, bookno)
);
-- clientcode: the client account the member trades through
CREATE TABLE tradingmember (
    firmnumber   varchar(10) NOT NULL,
    membercode   varchar(20) NOT NULL,
    membername   varchar(100),
    exchangecode varchar(10),
    clientcode   varchar(20),
    PRIMARY KEY (firmnumber, membercode)
);
CREATE TABLE smsmessage (
    firmnumber  varchar(10) NOT NULL,
    optiontype  varchar(20) NOT NULL,
    messagecode varchar(20) NOT NULL,
    message     varchar(500),
    PRIMARY KEY (firmnumber, optiontype, messagecode)
);
CREATE TABLE custodianmaster (
    firmnumber    varchar(10) NOT NULL,
    custodiancode varchar(20) NOT NULL,
    custodianname varchar(100),
    sebiregno     varchar(20),
    clientcode    varchar(20),
    PRIMARY KEY (firmnumber, custodiancode)
);
CREATE TABLE poacategory (
    firmnumber   varchar(10) NOT NULL,
    categorycode varchar(20) NOT NULL,
    categoryname varchar(100),
    PRIMARY KEY (firmnumber, categorycode)
);
CREATE TABLE employermaster (
    firmnumber   varchar(10) NOT NULL,
    employercode varchar(20) NOT NULL,
    employername varchar(100),
    address      varchar(200),
    PRIMARY KEY (firmnumber, employercode)
);
CREATE TABLE prospectclient (
    firmnumber   varchar(10) NOT NULL,
    prospectcode varchar(20) NOT NULL,
    prospectname varchar(100),
    branchcode   varchar(20),
    mobile       varchar(20),
    email        varchar(100),
    PRIMARY KEY (firmnumber, prospectcode)
);
CREATE TABLE categorymaster (
    firmnumber   varchar(10) NOT NULL,
    optiontype   varchar(20) NOT NULL,
    categorycode varchar(20) NOT NULL,
    categoryname varchar(100),
    PRIMARY KEY (firmnumber, optiontype, categorycode)
);
-- optiontype: the list the terminal belongs to (square-off or SBU)
CREATE TABLE sqoffctclterminal (
    firmnumber   varchar(10) NOT NULL,
    optiontype   varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    terminalid   varchar(20) NOT NULL,
    branchcode   varchar(20),
    PRIMARY KEY (firmnumber, optiontype, exchangecode, terminalid)
);
CREATE TABLE nbfcctclterminal (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    terminalid   varchar(20) NOT NULL,
    branchcode   varchar(20),
    clientcode   varchar(20),
    PRIMARY KEY (firmnumber, exchangecode, terminalid)
);

-- a tax rate row is one HSN code or one SAC code; the other is 0
CREATE TABLE hsnmaster (
    firmnumber varchar(10) NOT NULL,
    hsncode    numeric(12) NOT NULL DEFAULT 0,
    saccode    numeric(12) NOT NULL DEFAULT 0,
    cgst       numeric(8,4) NOT NULL DEFAULT 0,
    sgst       numeric(8,4) NOT NULL DEFAULT 0,
    igst       numeric(8,4) NOT NULL DEFAULT 0,
    ugst       numeric(8,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, hsncode, saccode)
);
CREATE TABLE instrumentmaster (
    firmnumber     varchar(10) NOT NULL,
    instrumentcode varchar(20) NOT NULL,
    instrumentname varchar(100) NOT NULL,
    PRIMARY KEY (firmnumber, instrumentcode)
);
-- optionname: the screen a narration is offered on
CREATE TABLE narrationmaster (
    firmnumber    varchar(10) NOT NULL,
    narrationcode varchar(20) NOT NULL,
    narration     varchar(500) NOT NULL,
    optionname    varchar(50),
    PRIMARY KEY (firmnumber, narrationcode)
);
-- the reports a client gets by mail or fax
CREATE TABLE emailfaxautomate (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    reportcode varchar(20) NOT NULL,
    reportname varchar(100),
    byemail    boolean NOT NULL DEFAULT true,
    byfax      boolean NOT NULL DEFAULT false,
    PRIMARY KEY (firmnumber, clientcode, reportcode)
);
CREATE TABLE openingbalance (
    firmnumber    varchar(10) NOT NULL,
    financialyear varchar(9) NOT NULL,
    branchcode    varchar(20) NOT NULL,
    exchangecode  varchar(10) NOT NULL,
    productcode   integer NOT NULL DEFAULT 0,
    clientcode    varchar(20) NOT NULL,
    debit         numeric(18,4) NOT NULL DEFAULT 0,
    credit        numeric(18,4) NOT NULL DEFAULT 0,
    segments      varchar(50),
    startdate     date,
    PRIMARY KEY (firmnumber, financialyear, branchcode, exchangecode, productcode, clientcode)
);
CREATE TABLE bankpledgemaster (
    firmnumber  varchar(10) NOT NULL,
    pledgecode  varchar(20) NOT NULL,
    pledgename  varchar(100) NOT NULL,
    funding     numeric(18,4) NOT NULL DEFAULT 0,
    agreementno varchar(30),
    closuredate date,
    dpcode      varchar(20),
    dpid        varchar(20),
    preference  integer NOT NULL DEFAULT 0,
    exchange    integer NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, pledgecode)
);
-- the scrips a bank pledgee takes, with its haircut percentage
CREATE TABLE bankpledgescrip (
    firmnumber varchar(10) NOT NULL,
    pledgecode varchar(20) NOT NULL,
    exchange   integer NOT NULL DEFAULT 0,
    scripcode  varchar(20) NOT NULL,
    haircut    numeric(8,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, pledgecode, exchange, scripcode)
);

CREATE TABLE beneficiarymaster (
    firmnumber      varchar(10) NOT NULL,
    dpid            varchar(20) NOT NULL,
    dpcode          varchar(20) NOT NULL,
    beneficiaryname varchar(100),
    clientcode      varchar(20),
    PRIMARY KEY (firmnumber, dpid, dpcode)
);
CREATE TABLE directclientmaster (
    firmnumber     varchar(10) NOT NULL,
    clientcode     varchar(20) NOT NULL,
    clientname     varchar(100) NOT NULL,
    mainclientcode varchar(20),
    dpcode         varchar(20),
    institutional  boolean NOT NULL DEFAULT false,
    PRIMARY KEY (firmnumber, clientcode)
);
-- a turnover charge rate of a commodity exchange, one set an option type (screen)
CREATE TABLE commodityturnover (
    firmnumber   varchar(10) NOT NULL,
    optiontype   varchar(20) NOT NULL DEFAULT '',
    chargecode   varchar(20) NOT NULL,
    exchangecode varchar(10),
    startdate    date,
    rate         numeric(18,6) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, optiontype, chargecode)
);
CREATE TABLE commodityspecific (
    firmnumber    varchar(10) NOT NULL,
    commoditycode varchar(20) NOT NULL,
    exchangecode  varchar(10),
    ratetype      varchar(20) NOT NULL DEFAULT '',
    rate          numeric(18,6) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, commoditycode)
);
CREATE TABLE liqletterdetail (
    firmnumber varchar(10) NOT NULL,
    lettername varchar(50) NOT NULL,
    startdate  date NOT NULL,
    userstate  varchar(20) NOT NULL DEFAULT '',
    lineno     integer NOT NULL,
    detail     varchar(500),
    PRIMARY KEY (firmnumber, lettername, startdate, userstate, lineno)
);
-- optiontype is the kind of exception (the caller's tcOption)
CREATE TABLE scripchargesexception (
    firmnumber   varchar(10) NOT NULL,
    optiontype   varchar(20) NOT NULL DEFAULT '',
    exchangecode varchar(10) NOT NULL,
    scripcode    varchar(20) NOT NULL,
    startdate    date NOT NULL,
    trxcharges   numeric(18,6) NOT NULL DEFAULT 0,
    stampduty    numeric(18,6) NOT NULL DEFAULT 0,
    stt          numeric(18,6) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, optiontype, exchangecode, scripcode, startdate)
);
-- the ledger account a charge of a module posts to; cashbank marks cash and bank accounts
CREATE TABLE postingaccount (
    firmnumber  varchar(10) NOT NULL,
    module      varchar(20) NOT NULL,
    chargecode  varchar(20) NOT NULL,
    accountcode varchar(20) NOT NULL,
    cashbank    boolean NOT NULL DEFAULT false,
    PRIMARY KEY (firmnumber, module, chargecode)
);

-- brokerage agreed for a client in one exchange, book type, settlement, scrip and product
CREATE TABLE specialbrokerage (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    booktypecode varchar(10) NOT NULL,
    settlementno integer NOT NULL,
    clientcode   varchar(20) NOT NULL,
    scripcode    varchar(20) NOT NULL,
    productcode  integer NOT NULL,
    brokerage    numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, exchangecode, booktypecode, settlementno, clientcode, scripcode, productcode)
);
CREATE TABLE dealermaster (
    firmnumber varchar(10) NOT NULL,
    dealercode varchar(20) NOT NULL,
    dealername varchar(100),
    branchcode varchar(20),
    mobileno   varchar(20),
    PRIMARY KEY (firmnumber, dealercode)
);
-- the firm's own ledger and bank accounts; uniqueno numbers its bank accounts
CREATE TABLE setupaccounts (
    firmnumber    varchar(10) NOT NULL,
    accountcode   varchar(20) NOT NULL,
    accountname   varchar(100),
    bankcode      varchar(20),
    bankaccountno varchar(30),
    uniqueno      integer,
    PRIMARY KEY (firmnumber, accountcode)
);
CREATE TABLE cashcompanymaster (
    firmnumber  varchar(10) NOT NULL,
    companycode varchar(20) NOT NULL,
    companyname varchar(100),
    city        varchar(50),
    PRIMARY KEY (firmnumber, companycode)
);

-- brokerage rates by kind: 'N' normal, 'D' delivery, 'SN'/'SD' a source's normal/delivery, 'Q' square-off additional,
-- 'T' a terminal's, 'C' carry-forward; slot numbers the records that one screen saves together
CREATE TABLE brokeragerate (
    firmnumber   varchar(10) NOT NULL,
    kind         varchar(2) NOT NULL,
    code         varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    slot         integer NOT NULL DEFAULT 1,
    brokerage    numeric(18,4),
    minbrokerage numeric(18,4),
    PRIMARY KEY (firmnumber, kind, code, exchangecode, slot)
);

-- BSE transaction basic details: the list saved for an exchange (and option type)
CREATE TABLE bsetrandetail (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    optiontype   varchar(20) NOT NULL DEFAULT '',
    trancode     varchar(20) NOT NULL,
    trandesc     varchar(100),
    charges      numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, exchangecode, optiontype, trancode)
);
CREATE TABLE optionwriterbrokerage (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    brokerage    numeric(18,4) NOT NULL DEFAULT 0,
    minbrokerage numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, clientcode, exchangecode)
);
-- turnover slabs: the rate for a code's turnover from slabfrom up to slabto
CREATE TABLE turnoverbrokerage (
    firmnumber   varchar(10) NOT NULL,
    optiontype   varchar(20) NOT NULL DEFAULT '',
    code         varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    slabfrom     numeric(18,2) NOT NULL,
    slabto       numeric(18,2) NOT NULL,
    brokerage    numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, optiontype, code, exchangecode, slabfrom)
);
CREATE TABLE clientscripbrokerage (
    firmnumber   varchar(10) NOT NULL,
    optiontype   varchar(20) NOT NULL DEFAULT '',
    clientcode   varchar(20) NOT NULL,
    scripcode    varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    brokerage    numeric(18,4) NOT NULL DEFAULT 0,
    minbrokerage numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, optiontype, clientcode, scripcode, exchangecode)
);
-- the share of a client's brokerage that goes to sharecode (a sub-broker or branch)
CREATE TABLE brokeragesharing (
    firmnumber   varchar(10) NOT NULL,
    sharecode    varchar(20) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    shareperc    numeric(10,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, sharecode, clientcode, exchangecode)
);

-- kind I instrument and C consolidated brokerage (slots 1 to 6, 11 to 66), S scrip brokerage (slot 0)
CREATE TABLE consolidatedbrokerage (
    firmnumber varchar(10) NOT NULL,
    kind char(1) NOT NULL,
    owncode varchar(20) NOT NULL,
    slot integer NOT NULL,
    scripcode varchar(20) NOT NULL DEFAULT '',
    exchangecode varchar(10),
    brokerageperc numeric(18,4),
    minbrokerage numeric(18,4),
    PRIMARY KEY (firmnumber, kind, owncode, slot, scripcode)
);
CREATE TABLE subgroupmaster (
    firmnumber varchar(10) NOT NULL,
    subgroupcode varchar(20) NOT NULL,
    subgroupname varchar(100),
    familycode varchar(20),
    PRIMARY KEY (firmnumber, subgroupcode)
);
CREATE TABLE analystmaster (
    firmnumber varchar(10) NOT NULL,
    analystcode varchar(20) NOT NULL,
    analystname varchar(100),
    scripcode varchar(20) NOT NULL,
    calltype varchar(20), buysell char(1), stoploss numeric(18,4), targetprice numeric(18,4), starttime timestamp, endtime timestamp, -- the analyst's call on the scrip
    PRIMARY KEY (firmnumber, analystcode, scripcode)
);

-- MasterService part 3: client tables that several of its parts read.
-- a client's first, second and third holders
CREATE TABLE clientholder (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    holderno   integer NOT NULL,
    holdername varchar(100),
    pan        varchar(10),
    dob        date,
    relation   varchar(30),
    mobile     varchar(20),
    smsalert   boolean NOT NULL DEFAULT false,
    PRIMARY KEY (firmnumber, clientcode, holderno)
);
-- a client's KYC registration (KRA), central KYC and FATCA status
CREATE TABLE clientkra (
    firmnumber  varchar(10) NOT NULL,
    clientcode  varchar(20) NOT NULL,
    kraagency   varchar(20),
    krastatus   varchar(20),
    kycno       varchar(30),
    ckycno      varchar(20),
    fatcastatus varchar(20),
    PRIMARY KEY (firmnumber, clientcode)
);

-- MasterService masters, part 3
CREATE TABLE remissiermaster (
    firmnumber varchar(10) NOT NULL,
    remissiercode varchar(20) NOT NULL,
    remissiername varchar(100),
    branchcode varchar(20),
    PRIMARY KEY (firmnumber, remissiercode)
);
-- client groups of an option (screen); a null branchcode serves every branch
CREATE TABLE groupingmaster (
    firmnumber varchar(10) NOT NULL,
    groupcode varchar(20) NOT NULL,
    groupname varchar(100),
    optionname varchar(50) NOT NULL,
    branchcode varchar(20),
    PRIMARY KEY (firmnumber, groupcode)
);
CREATE TABLE otherdetailsmaster (
    firmnumber varchar(10) NOT NULL,
    detailtype varchar(20) NOT NULL,
    code varchar(20) NOT NULL,
    description varchar(100),
    PRIMARY KEY (firmnumber, detailtype, code)
);
-- captions of the client screen's labels
CREATE TABLE labelidentifier (
    firmnumber varchar(10) NOT NULL,
    labelid varchar(30) NOT NULL,
    caption varchar(100),
    PRIMARY KEY (firmnumber, labelid)
);
-- a client's FATCA declaration, one a tab of the screen
CREATE TABLE clientfatca (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    taboption varchar(10) NOT NULL,
    birthcountry varchar(50),
    taxcountry varchar(50),
    taxid varchar(30),
    PRIMARY KEY (firmnumber, clientcode, taboption)
);

-- lookuptype 'KRA' the KRA agencies, 'ADDL' the KRA additional details grid
CREATE TABLE kralookup (
    lookuptype  varchar(10) NOT NULL,
    code        varchar(20) NOT NULL,
    description varchar(100),
    PRIMARY KEY (lookuptype, code)
);
-- the back office's general options of a client, by page (1 to 6)
CREATE TABLE clientgenoption (
    firmnumber  varchar(10) NOT NULL,
    clientcode  varchar(20) NOT NULL,
    page        integer NOT NULL,
    optionname  varchar(50) NOT NULL,
    optionvalue varchar(100),
    PRIMARY KEY (firmnumber, clientcode, page, optionname)
);
CREATE TABLE clientreference (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    refname    varchar(100) NOT NULL,
    refaddress varchar(200),
    refmobile  varchar(20),
    PRIMARY KEY (firmnumber, clientcode, refname)
);

CREATE TABLE zonemaster (
    firmnumber varchar(10) NOT NULL,
    zonecode   varchar(20) NOT NULL,
    zonename   varchar(100),
    PRIMARY KEY (firmnumber, zonecode)
);
CREATE TABLE regionmaster (
    firmnumber varchar(10) NOT NULL,
    regioncode varchar(20) NOT NULL,
    regionname varchar(100),
    zonecode   varchar(20),
    PRIMARY KEY (firmnumber, regioncode)
);
CREATE TABLE introducermaster (
    firmnumber     varchar(10) NOT NULL,
    introducercode varchar(20) NOT NULL,
    introducername varchar(100),
    branchcode     varchar(20),
    pan            varchar(10),
    email          varchar(100),
    mobile         varchar(20),
    bankcode       varchar(20),
    bankaccount    varchar(30),
    PRIMARY KEY (firmnumber, introducercode)
);
CREATE TABLE teamleadermaster (
    firmnumber     varchar(10) NOT NULL,
    teamleadercode varchar(20) NOT NULL,
    teamleadername varchar(100),
    branchcode     varchar(20),
    email          varchar(100),
    mobile         varchar(20),
    PRIMARY KEY (firmnumber, teamleadercode)
);
CREATE TABLE relationshipmaster (
    firmnumber varchar(10) NOT NULL,
    rmcode     varchar(20) NOT NULL,
    rmname     varchar(100),
    branchcode varchar(20),
    email      varchar(100),
    mobile     varchar(20),
    PRIMARY KEY (firmnumber, rmcode)
);
-- the persons who refer clients
CREATE TABLE referencemaster (
    firmnumber    varchar(10) NOT NULL,
    referencecode varchar(20) NOT NULL,
    referencename varchar(100),
    city          varchar(50),
    statecode     varchar(10),
    mobile        varchar(20),
    PRIMARY KEY (firmnumber, referencecode)
);
-- the client screen's lookup lists; listkind: STATE, OCCUPATION, DESIGNATION, ADDPROOF, FATCA...
CREATE TABLE referencelist (
    listkind varchar(20) NOT NULL,
    code     varchar(20) NOT NULL,
    name     varchar(100),
    PRIMARY KEY (listkind, code)
);
CREATE TABLE employeetarget (
    firmnumber    varchar(10) NOT NULL,
    financialyear varchar(9) NOT NULL,
    employeecode  varchar(20) NOT NULL,
    employeename  varchar(100),
    targetamount  numeric(18,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, financialyear, employeecode)
);
-- a group's exchanges and book types
CREATE TABLE exchbookgroup (
    firmnumber   varchar(10) NOT NULL,
    groupcode    varchar(20) NOT NULL,
    groupname    varchar(100),
    exchangecode varchar(10) NOT NULL,
    booktype     varchar(10) NOT NULL,
    PRIMARY KEY (firmnumber, groupcode, exchangecode, booktype)
);

-- the ledger's account groups; parentgroup null for a primary (default) group
CREATE TABLE accountgroup (
    firmnumber  varchar(10) NOT NULL,
    groupcode   varchar(20) NOT NULL,
    groupname   varchar(100) NOT NULL,
    parentgroup varchar(20),
    PRIMARY KEY (firmnumber, groupcode)
);
-- a client's rate for each charge of chargemaster
CREATE TABLE globalcharges (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    chargecode varchar(20) NOT NULL,
    rate       numeric(12,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, clientcode, chargecode)
);
-- collection (CMS) banks, each on a bank of bankmaster
CREATE TABLE cmsbank (
    firmnumber  varchar(10) NOT NULL,
    cmsbankcode varchar(20) NOT NULL,
    cmsbankname varchar(100),
    bankcode    varchar(20),
    accountno   varchar(30),
    PRIMARY KEY (firmnumber, cmsbankcode)
);
CREATE TABLE instrumentcharges (
    firmnumber     varchar(10) NOT NULL,
    exchangecode   varchar(10) NOT NULL,
    instrumentcode varchar(20) NOT NULL,
    chargerate     numeric(12,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, exchangecode, instrumentcode)
);
-- the variation margin (percent) sent to the Odin front end per scrip
CREATE TABLE odinvarmargin (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    scripcode    varchar(20) NOT NULL,
    varmargin    numeric(9,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, exchangecode, scripcode)
);
-- an FII client's (own code's) confirmation formats per segment, with the format file's text
CREATE TABLE fiiconfformat (
    firmnumber varchar(10) NOT NULL,
    owncode    varchar(20) NOT NULL,
    segment    varchar(10) NOT NULL,
    formatno   integer NOT NULL,
    filename   varchar(200),
    content    text,
    PRIMARY KEY (firmnumber, owncode, segment, formatno)
);
-- the share of a client's orders a remissier passes on, per exchange, as imported from sourcefile
CREATE TABLE remissierorderpasson (
    firmnumber    varchar(10) NOT NULL,
    remissiercode varchar(20) NOT NULL,
    clientcode    varchar(20) NOT NULL,
    exchangecode  varchar(10) NOT NULL,
    passon        numeric(9,4) NOT NULL DEFAULT 0,
    sourcefile    varchar(200),
    PRIMARY KEY (firmnumber, remissiercode, clientcode, exchangecode)
);
-- receipt codes, whether a receipt under them is reprocessed at the branch and at the head office
CREATE TABLE receiptreprocess (
    firmnumber  varchar(10) NOT NULL,
    code        varchar(20) NOT NULL,
    description varchar(100),
    reprocess   integer NOT NULL DEFAULT 0,
    horeprocess integer NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, code)
);

CREATE TABLE requestprocess (
    firmnumber  varchar(10) NOT NULL,
    processcode varchar(20) NOT NULL,
    processname varchar(100),
    PRIMARY KEY (firmnumber, processcode)
);
CREATE TABLE stategstaccount (
    firmnumber  varchar(10) NOT NULL,
    statecode   varchar(10) NOT NULL,
    gstin       varchar(15),
    accountcode varchar(20),
    PRIMARY KEY (firmnumber, statecode)
);
-- optiontype: the screen (depository) the POA ID is kept for
CREATE TABLE poaidmaster (
    firmnumber varchar(10) NOT NULL,
    optiontype varchar(50) NOT NULL DEFAULT '',
    poaid      varchar(20) NOT NULL,
    poaname    varchar(100),
    PRIMARY KEY (firmnumber, optiontype, poaid)
);
CREATE TABLE beneficiaryidmap (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    branchcode   varchar(20) NOT NULL,
    dpid         varchar(20),
    dpcode       varchar(20),
    PRIMARY KEY (firmnumber, exchangecode, branchcode)
);
CREATE TABLE scripbooktype (
    scripcode    varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    booktype     varchar(10) NOT NULL,
    PRIMARY KEY (scripcode, exchangecode, booktype)
);
-- the position limits loaded on trandate
CREATE TABLE positionlimit (
    firmnumber   varchar(10) NOT NULL,
    trandate     date NOT NULL,
    exchangecode varchar(10) NOT NULL,
    expirydate   date NOT NULL,
    scripcode    varchar(20) NOT NULL,
    limitqty     numeric(18,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, trandate, exchangecode, expirydate, scripcode)
);
-- a CTCL software provider's margin setting (marginsetting) or front-end rule (frontendtemplate) for one level
-- (ZONE, REGION, BRANCH, FAMILY, DEALER, TEAM, INTRODUCER, RELATIONSHIP, SUBFAMILY or CLIENT) and code
CREATE TABLE marginsetting (
    firmnumber       varchar(10) NOT NULL,
    softwareprovider integer NOT NULL,
    periodicity      varchar(20) NOT NULL,
    leveltype        varchar(20) NOT NULL,
    levelcode        varchar(20) NOT NULL,
    exchangecode     varchar(10) NOT NULL,
    marginpercent    numeric(18,2) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, softwareprovider, periodicity, leveltype, levelcode, exchangecode)
);
CREATE TABLE frontendtemplate (
    firmnumber       varchar(10) NOT NULL,
    softwareprovider integer NOT NULL,
    periodicity      varchar(20) NOT NULL,
    templateno       integer NOT NULL,
    leveltype        varchar(20) NOT NULL,
    levelcode        varchar(20) NOT NULL,
    exchangecode     varchar(10) NOT NULL,
    rulename         varchar(50) NOT NULL,
    rulevalue        varchar(50),
    PRIMARY KEY (firmnumber, softwareprovider, periodicity, templateno, leveltype, levelcode, exchangecode, rulename)
);
CREATE TABLE frontendpref (
    firmnumber     varchar(10) NOT NULL,
    clientcode     varchar(20) NOT NULL,
    exchangecode   varchar(10) NOT NULL,
    instrumentcode varchar(20) NOT NULL,
    preference     varchar(50),
    PRIMARY KEY (firmnumber, clientcode, exchangecode, instrumentcode)
);

-- a client's addresses by type (e.g. 'C' correspondence, 'P' permanent)
CREATE TABLE clientaddress (
    firmnumber  varchar(10) NOT NULL,
    clientcode  varchar(20) NOT NULL,
    addresstype varchar(1) NOT NULL,
    address1    varchar(100),
    address2    varchar(100),
    city        varchar(50),
    state       varchar(50),
    pincode     varchar(10),
    mobile      varchar(20),
    PRIMARY KEY (firmnumber, clientcode, addresstype)
);
CREATE TABLE clientucc (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    ucccode      varchar(20) NOT NULL,
    status       varchar(20),
    PRIMARY KEY (firmnumber, clientcode, exchangecode)
);
CREATE TABLE clientnominee (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    nomineeno    integer NOT NULL,
    nomineename  varchar(100) NOT NULL,
    relation     varchar(30),
    sharepercent numeric(9,4) NOT NULL DEFAULT 100,
    PRIMARY KEY (firmnumber, clientcode, nomineeno)
);
CREATE TABLE clientglobaloption (
    firmnumber  varchar(10) NOT NULL,
    clientcode  varchar(20) NOT NULL,
    optionname  varchar(50) NOT NULL,
    optionvalue varchar(100),
    PRIMARY KEY (firmnumber, clientcode, optionname)
);
-- a client's brokerage or charge code in a brokerage table, per exchange
CREATE TABLE clientbrokerage (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    tablename    varchar(30) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    brokcode     varchar(20) NOT NULL,
    PRIMARY KEY (firmnumber, clientcode, tablename, exchangecode)
);
-- the commodity items a client may trade, with the quantity allowed
CREATE TABLE clientcommitem (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    itemcode     varchar(20) NOT NULL,
    maxquantity  numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, clientcode, exchangecode, itemcode)
);
-- a client's contract notes sent straight through (STP) by a provider for a custodian
CREATE TABLE clientcontractstp (
    firmnumber    varchar(10) NOT NULL,
    clientcode    varchar(20) NOT NULL,
    stpprovider   varchar(20) NOT NULL,
    custodiancode varchar(20),
    active        boolean NOT NULL DEFAULT true,
    PRIMARY KEY (firmnumber, clientcode)
);
-- the firm's Atom payment gateway settings
CREATE TABLE atompaymentgateway (
    firmnumber varchar(10) PRIMARY KEY,
    merchantid varchar(50),
    productid  varchar(50),
    requesturl varchar(200),
    returnurl  varchar(200)
);
CREATE TABLE clientscandocument (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    documentid   varchar(20) NOT NULL,
    documentname varchar(100),
    image        bytea,
    uploaddate   date NOT NULL DEFAULT current_date,
    PRIMARY KEY (firmnumber, clientcode, documentid)
);

-- a branch is inactive from closedon (the lookups of the client code change leave it out)
CREATE TABLE branchclosure (
    firmnumber varchar(10) NOT NULL,
    branchcode varchar(20) NOT NULL,
    closedon   date NOT NULL,
    PRIMARY KEY (firmnumber, branchcode)
);
-- client code changes that branches request, by option
CREATE TABLE branchcoderequest (
    firmnumber    varchar(10) NOT NULL,
    optionname    varchar(50) NOT NULL,
    oldclientcode varchar(20) NOT NULL,
    newclientcode varchar(20) NOT NULL,
    branchcode    varchar(20),
    requestdate   date NOT NULL DEFAULT current_date,
    PRIMARY KEY (firmnumber, optionname, oldclientcode)
);
-- the date a client's turnover brokerage runs from
CREATE TABLE turnbrokstartdate (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    startdate  date NOT NULL,
    PRIMARY KEY (firmnumber, clientcode)
);
CREATE TABLE clientbroktype (
    firmnumber   varchar(10) NOT NULL,
    optionname   varchar(50) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    broktype     varchar(10),
    brokcode     varchar(20),
    changedon    date,
    PRIMARY KEY (firmnumber, optionname, clientcode, exchangecode)
);

-- a client's second and third DP accounts (dpno 2 or 3) for the WMS export
CREATE TABLE clientwmsdp (
    firmnumber    varchar(10) NOT NULL,
    clientcode    varchar(20) NOT NULL,
    dpno          integer NOT NULL,
    dpid          varchar(20),
    beneficiaryid varchar(20),
    PRIMARY KEY (firmnumber, clientcode, dpno)
);
-- a saved client query: the clientmaster columns it reports (comma-separated), listed by country
CREATE TABLE clientquery (
    firmnumber varchar(10) NOT NULL,
    queryname  varchar(50) NOT NULL,
    country    varchar(50),
    columnlist varchar(500) NOT NULL,
    PRIMARY KEY (firmnumber, queryname)
);
CREATE TABLE segmentclosure (
    firmnumber  varchar(10) NOT NULL,
    clientcode  varchar(20) NOT NULL,
    exchange    varchar(10) NOT NULL,
    closuredate date NOT NULL,
    reason      varchar(200),
    PRIMARY KEY (firmnumber, clientcode, exchange)
);
-- a sub-broker's (remissier's) brokerage share for a client on an exchange
CREATE TABLE subbrokvariation (
    firmnumber    varchar(10) NOT NULL,
    subbrokercode varchar(20) NOT NULL,
    clientcode    varchar(20) NOT NULL,
    exchange      varchar(10) NOT NULL,
    sharepercent  numeric(8,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, subbrokercode, clientcode, exchange)
);

-- DayToDayService part 1
-- voucher details of cash, bank and journal postings; cashbank marks a voucher's own cash or bank row
ALTER TABLE ledger ADD COLUMN IF NOT EXISTS chequeno varchar(20), ADD COLUMN IF NOT EXISTS seriescode varchar(10), ADD COLUMN IF NOT EXISTS branchcode varchar(20),
    ADD COLUMN IF NOT EXISTS invoiceno varchar(30), ADD COLUMN IF NOT EXISTS enteredby varchar(50), ADD COLUMN IF NOT EXISTS cashbank boolean NOT NULL DEFAULT false;
ALTER TABLE settlementmaster ADD COLUMN IF NOT EXISTS signedoff boolean NOT NULL DEFAULT false;
CREATE TABLE liqlayout (
    firmnumber varchar(10) NOT NULL,
    layoutcode varchar(20) NOT NULL,
    layoutname varchar(100),
    footer     text,
    PRIMARY KEY (firmnumber, layoutcode)
);

-- shares moved from the firm's beneficiary (pool) account to a client
CREATE TABLE bentransfer (
    transferid   serial PRIMARY KEY,
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10),
    booktypecode varchar(10),
    settlementno integer,
    clientcode   varchar(20) NOT NULL,
    scripcode    varchar(20) NOT NULL,
    quantity     numeric(18,4) NOT NULL,
    transferdate date NOT NULL,
    reason       varchar(100),
    entrydoneat  varchar(20),
    username     varchar(50)
);
-- beneficiary (pool) transfer charges of an option (screen), per exchange and book type
CREATE TABLE benchargesetup (
    firmnumber    varchar(10) NOT NULL,
    optionname    varchar(50) NOT NULL,
    exchangecode  varchar(10) NOT NULL,
    booktypecode  varchar(10) NOT NULL DEFAULT '',
    chargerate    numeric(18,4) NOT NULL DEFAULT 0,
    minimumcharge numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, optionname, exchangecode, booktypecode)
);
ALTER TABLE trades ADD COLUMN IF NOT EXISTS nodelivery boolean NOT NULL DEFAULT false;

-- demat in/out rows: kind 'D' demat, 'P' physical; trantype 'I' in, 'O' out
CREATE TABLE dematinout (
    transid       serial PRIMARY KEY,
    firmnumber    varchar(10) NOT NULL,
    kind          varchar(1) NOT NULL DEFAULT 'D',
    exchangecode  varchar(10),
    booktypecode  varchar(10),
    settlementno  integer,
    transdate     date NOT NULL,
    clientcode    varchar(20) NOT NULL,
    scripcode     varchar(20) NOT NULL,
    trantype      varchar(1) NOT NULL,
    quantity      numeric(18,4) NOT NULL,
    depository    varchar(10),
    dpid          varchar(20),
    beneficiaryid varchar(20)
);
-- bank statement lines read by auto reconciliation; entryid is the ledger row matched
CREATE TABLE bankstatement (
    lineid     serial PRIMARY KEY,
    firmnumber varchar(10) NOT NULL,
    bankcode   varchar(20) NOT NULL,
    uniqueid   integer,
    linedate   date NOT NULL,
    chequeno   varchar(20),
    amount     numeric(18,4) NOT NULL,
    narration  varchar(500),
    entryid    integer
);
ALTER TABLE settlementmaster ADD COLUMN IF NOT EXISTS locked boolean NOT NULL DEFAULT false;
ALTER TABLE ledger ADD COLUMN IF NOT EXISTS clearancedate date;

-- a payment request's status: P pending, I in process, A processed; payouts saved together share a batchno
ALTER TABLE paymentrequest ADD COLUMN IF NOT EXISTS requestedby varchar(50);
ALTER TABLE paymentrequest ADD COLUMN IF NOT EXISTS batchno integer;
-- a bank payment's bank and cheque (or RTGS, vouchertype 'RTGS') number
ALTER TABLE ledger ADD COLUMN IF NOT EXISTS bankcode varchar(20);
-- the margin held against a client's positions from margindate on
CREATE TABLE clientmargin (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    margindate   date NOT NULL,
    marginamount numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, clientcode, margindate)
);
-- a client's subscription charge (a chargemaster code) from fromdate to todate
CREATE TABLE subscriptioncharge (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    chargecode varchar(20) NOT NULL,
    amount     numeric(18,4) NOT NULL,
    fromdate   date NOT NULL,
    todate     date,
    PRIMARY KEY (firmnumber, clientcode, chargecode, fromdate)
);

-- instmark 1: an institutional trade, priced at rate while marketrate keeps the exchange's rate; contractno its contract
ALTER TABLE trades ADD COLUMN IF NOT EXISTS instmark integer NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS contractno integer,
    ADD COLUMN IF NOT EXISTS marketrate numeric(18,4), ADD COLUMN IF NOT EXISTS orderno varchar(30), ADD COLUMN IF NOT EXISTS stpbatchno integer;
-- the STP provider (FT, NSDL, NSEIT) an institutional client's files go to
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS stpprovider varchar(10);
CREATE TABLE instorder (
    firmnumber varchar(10) NOT NULL,
    orderno    varchar(30) NOT NULL,
    clientcode varchar(20) NOT NULL,
    scripcode  varchar(20) NOT NULL,
    ordertime  timestamp NOT NULL,
    quantity   numeric(18,4) NOT NULL,
    rate       numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, orderno)
);
CREATE TABLE custodianmarkup (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    trandate   date NOT NULL,
    saudatype  varchar(10) NOT NULL,
    markup     numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, clientcode, trandate, saudatype)
);

-- DayToDayService part 2
-- inter-branch transfers; status P awaiting approval, A approved, R rejected
CREATE TABLE ibtentry (
    ibtid      serial PRIMARY KEY,
    firmnumber varchar(10) NOT NULL,
    frombranch varchar(20),
    tobranch   varchar(20),
    clientcode varchar(20),
    amount     numeric(18,4) NOT NULL DEFAULT 0,
    entrydate  date NOT NULL DEFAULT current_date,
    status     varchar(1) NOT NULL DEFAULT 'P',
    approvedby varchar(50)
);
-- a custodial client's DVP trades of one settlement and scrip broken up
CREATE TABLE custodialdvpbreakup (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    booktypecode varchar(10) NOT NULL,
    settlementno integer NOT NULL,
    clientcode   varchar(20) NOT NULL,
    scripcode    varchar(20) NOT NULL,
    PRIMARY KEY (firmnumber, exchangecode, booktypecode, settlementno, clientcode, scripcode)
);
-- changes to receipt requests, as their saves record them
CREATE TABLE receiptrequestaudit (
    auditid    serial PRIMARY KEY,
    firmnumber varchar(10) NOT NULL,
    requestid  integer,
    clientcode varchar(20),
    amount     numeric(18,4),
    status     varchar(10),
    action     varchar(10),
    operator   varchar(50),
    changedon  timestamp NOT NULL DEFAULT now()
);
ALTER TABLE trades ADD COLUMN IF NOT EXISTS omgeoblockdate date;

-- a payment voucher's checker (maker-checker); null until checked
ALTER TABLE ledger ADD COLUMN IF NOT EXISTS checkedby varchar(50);
-- SMS sent to clients at a charge; voucherno is the journal that charged them
CREATE TABLE smscharge (
    smsid      serial PRIMARY KEY,
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    sentdate   date NOT NULL,
    charge     numeric(18,4) NOT NULL DEFAULT 0,
    voucherno  varchar(30)
);

-- the firm's books are locked up to lockupto
ALTER TABLE multicompany ADD COLUMN IF NOT EXISTS lockupto date;
CREATE TABLE poadividend (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    scripcode  varchar(20) NOT NULL,
    recorddate date NOT NULL,
    quantity   numeric(18,4) NOT NULL,
    amount     numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, clientcode, scripcode, recorddate)
);
-- a demerger: ratio new shares of newscripcode for each share of scripcode
CREATE TABLE scripdemerger (
    scripcode    varchar(20) NOT NULL,
    newscripcode varchar(20) NOT NULL,
    ratio        numeric(18,6) NOT NULL,
    PRIMARY KEY (scripcode, newscripcode)
);

-- POA stock moved out of a client's demat account: kind M pay-in, B to the firm's beneficiary, N to the NBFC's (O off market), P margin pledge
CREATE TABLE poatransfer (
    transferid serial PRIMARY KEY, firmnumber varchar(10) NOT NULL, kind varchar(1) NOT NULL, exchangecode varchar(10), booktypecode varchar(10),
    settlementno integer, clientcode varchar(20) NOT NULL, scripcode varchar(20) NOT NULL, quantity numeric(18,4) NOT NULL, poadate date NOT NULL,
    executiondate date, targetdpid varchar(20), targetbenid varchar(20), reason varchar(100), machineip varchar(50), entrydoneat varchar(50), username varchar(50)
);
ALTER TABLE clientdpaccount ADD COLUMN IF NOT EXISTS poa boolean NOT NULL DEFAULT false;
ALTER TABLE scripmaster ADD COLUMN IF NOT EXISTS nbfcapproved boolean NOT NULL DEFAULT false, ADD COLUMN IF NOT EXISTS marketcap numeric(18,4);

-- status P pending
CREATE TABLE receiptrequest (
    requestid      serial PRIMARY KEY,
    firmnumber     varchar(10) NOT NULL,
    clientcode     varchar(20) NOT NULL,
    requestdate    date NOT NULL,
    amount         numeric(18,4) NOT NULL,
    bankcode       varchar(20),
    accountno      varchar(30),
    chequeno       varchar(20),
    referenceno    varchar(30),
    remarks        varchar(500),
    image          bytea,
    status         varchar(20) NOT NULL DEFAULT 'P',
    deliverystatus varchar(20),
    modifiedby     varchar(50),
    modifieddate   timestamp
);
-- every save of a receipt request is written to its audit (receiptrequestaudit), which AuditReceiptRequest reads
CREATE FUNCTION receiptrequest_audit() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO receiptrequestaudit (firmnumber, requestid, clientcode, amount, status, action, operator)
    VALUES (NEW.firmnumber, NEW.requestid, NEW.clientcode, NEW.amount, NEW.status, CASE TG_OP WHEN 'INSERT' THEN 'A' ELSE 'E' END, NEW.modifiedby);
    RETURN NEW;
END $$;
CREATE TRIGGER receiptrequest_audit AFTER INSERT OR UPDATE ON receiptrequest FOR EACH ROW EXECUTE FUNCTION receiptrequest_audit();

CREATE TABLE cashequivalent (
    id           serial PRIMARY KEY,
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    groupcode    varchar(10) NOT NULL DEFAULT '',
    productcode  integer NOT NULL DEFAULT 0,
    isin         varchar(12),
    value        numeric(18,4) NOT NULL DEFAULT 0,
    haircut      numeric(8,4) NOT NULL DEFAULT 0,
    approved     boolean NOT NULL DEFAULT false
);

CREATE TABLE deliveryrequest (
    requestid     serial PRIMARY KEY,
    firmnumber    varchar(10) NOT NULL,
    clientcode    varchar(20) NOT NULL,
    dpid          varchar(20),
    beneficiaryid varchar(20),
    scripcode     varchar(20),
    quantity      numeric(18,4) NOT NULL DEFAULT 0,
    requestdate   date NOT NULL,
    referenceno   varchar(30),
    document      bytea
);

ALTER TABLE bentransfer ADD COLUMN IF NOT EXISTS fromclient varchar(20), ADD COLUMN IF NOT EXISTS productcode varchar(20);
-- false: not approved for SEBI MTF
ALTER TABLE scripmaster ADD COLUMN IF NOT EXISTS mtfeligible boolean NOT NULL DEFAULT true;
CREATE TABLE nbfcvaluation (
    firmnumber varchar(10) NOT NULL, valuationdate date, clientcode varchar(20) NOT NULL,
    ledgerbalance numeric(18,4), stockvalue numeric(18,4)
);
CREATE TABLE strikeprice (
    firmnumber varchar(10) NOT NULL, transdate date, scripcode varchar(20) NOT NULL, strikeprice numeric(18,4)
);
-- clients' OTP confirmations of a SEBI MTF square-off
CREATE TABLE sebimtfotp (
    firmnumber varchar(10) NOT NULL, transdate date, clientcode varchar(20) NOT NULL, scripcode varchar(20) NOT NULL,
    quantity numeric(18,4), otp varchar(10), machineip varchar(50), doneat varchar(20), username varchar(50)
);

ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS defaulter boolean NOT NULL DEFAULT false;
-- a maker's journal voucher awaiting the checker
ALTER TABLE ledger ADD COLUMN IF NOT EXISTS makerpending boolean NOT NULL DEFAULT false;
-- a custodial client's trade settled through the custodian
ALTER TABLE trades ADD COLUMN IF NOT EXISTS custodial boolean NOT NULL DEFAULT false;
CREATE TABLE offlineorder (
    firmnumber varchar(10) NOT NULL, orderno integer NOT NULL, lineno integer NOT NULL, orderdate date NOT NULL,
    exchangecode varchar(10), booktypecode varchar(10), settlementno integer, clientcode varchar(20) NOT NULL,
    scripcode varchar(20) NOT NULL, buysell varchar(1) NOT NULL, quantity numeric(18,4) NOT NULL, rate numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, orderno, lineno)
);
-- distinctive-number ranges of a physical entry (dematinout kind 'P')
CREATE TABLE physicalrange (
    transid integer NOT NULL, certificateno varchar(20), distfrom bigint NOT NULL, distto bigint NOT NULL
);
-- stock held before the books: kind 'P' opening portfolio, 'X' a client's extra holding
CREATE TABLE openingstock (
    firmnumber varchar(10) NOT NULL, kind varchar(1) NOT NULL, clientcode varchar(20) NOT NULL, scripcode varchar(20) NOT NULL,
    quantity numeric(18,4) NOT NULL, rate numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, kind, clientcode, scripcode)
);
-- close-outs of short deliveries: kind 'I' internal, 'B' the exchange's buy-in (reversaldate once reversed)
CREATE TABLE closeout (
    closeoutid serial PRIMARY KEY, firmnumber varchar(10) NOT NULL, kind varchar(1) NOT NULL, exchangecode varchar(10) NOT NULL,
    booktypecode varchar(10) NOT NULL, settlementno integer NOT NULL, clientcode varchar(20) NOT NULL, scripcode varchar(20) NOT NULL,
    quantity numeric(18,4) NOT NULL, rate numeric(18,4) NOT NULL, reversaldate date
);

-- depository instructions: pledge (P), unpledge (U), POA (Q) and non-POA (N) sale requests, offers for sale (S)
CREATE TABLE dpinstruction (
    instructionid serial PRIMARY KEY,
    firmnumber    varchar(10) NOT NULL,
    kind          varchar(1) NOT NULL,
    depository varchar(10), exchangecode varchar(10), serialno bigint, batchno bigint, bentoclient boolean NOT NULL DEFAULT false,
    requestdate   date NOT NULL DEFAULT current_date,
    executiondate date,
    clientcode    varchar(20) NOT NULL,
    scripcode     varchar(20) NOT NULL,
    quantity      numeric(18,4) NOT NULL,
    rate          numeric(18,4) NOT NULL DEFAULT 0,
    pledgecode    varchar(20),
    status        varchar(1) NOT NULL DEFAULT 'R', -- R requested, A accepted, J rejected
    responseref varchar(30), charged boolean NOT NULL DEFAULT false
);
ALTER TABLE dematinout ADD COLUMN IF NOT EXISTS transferof integer;
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS poa boolean NOT NULL DEFAULT false;
CREATE TABLE ipvdetail (
    firmnumber   varchar(10),
    clientcode   varchar(20),
    documenttype varchar(20),
    receiptdate  date NOT NULL,
    mobileno     varchar(20),
    status       varchar(10),
    PRIMARY KEY (firmnumber, clientcode, documenttype)
);

-- QweryDataService
-- a file's stock limits of a firm's scrips, from startdate on
CREATE TABLE stocklimit (
    firmnumber varchar(10) NOT NULL, scripcode varchar(20) NOT NULL, startdate date NOT NULL, limitqty numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, scripcode, startdate)
);
-- the account group (accountgroup) an account's postings fall under
ALTER TABLE setupaccounts ADD COLUMN IF NOT EXISTS groupcode varchar(20);

-- the firm's global position, added to from position files
CREATE TABLE globalposition (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    scripcode  varchar(20) NOT NULL,
    quantity   numeric(18,4) NOT NULL,
    rate       numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, clientcode, scripcode)
);

-- a scrip's holding limit for a firm (the same table as group q1's)
-- a client funded under SEBI margin trading (MTF)
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS sebimtf boolean NOT NULL DEFAULT false;

-- report mails sent (sendstatus Y) or failed (N)
CREATE TABLE emaillog (
    logid serial PRIMARY KEY, firmnumber varchar(10) NOT NULL, username varchar(50), reportcode varchar(50), toaddress varchar(500),
    ccaddress varchar(500), bccaddress varchar(500), subject varchar(200), attachmentpath varchar(300), sendstatus varchar(1) NOT NULL,
    sentat timestamp NOT NULL DEFAULT now()
);
ALTER TABLE slipbookmaster ADD COLUMN IF NOT EXISTS usedupto integer NOT NULL DEFAULT 0;

-- notes kept on a client by the back office or DP software (softwaretype)
CREATE TABLE clientnote (
    noteid serial PRIMARY KEY, firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, softwaretype varchar(10) NOT NULL DEFAULT '',
    notedate date NOT NULL DEFAULT current_date, note varchar(500) NOT NULL, username varchar(50)
);
-- calls to the IVR with the codes the caller gave
CREATE TABLE ivrlog (
    logid serial PRIMARY KEY, firmnumber varchar(10) NOT NULL, calltime timestamp NOT NULL, clientcode varchar(20), cdslcode varchar(20),
    nsdlcode varchar(20), phoneno varchar(20), request varchar(100)
);
-- a DP client's bills and receipts at a depository; amount positive for a debit
CREATE TABLE dpledger (
    entryid serial PRIMARY KEY, firmnumber varchar(10) NOT NULL, depository varchar(10) NOT NULL, clientcode varchar(20) NOT NULL,
    voucherdate date NOT NULL, narration varchar(200), amount numeric(18,4) NOT NULL
);
CREATE TABLE actualsettlement (
    firmnumber varchar(10) NOT NULL, transactiondate date NOT NULL, clientcode varchar(20) NOT NULL, fundbalance numeric(18,4) NOT NULL DEFAULT 0,
    securityvalue numeric(18,4) NOT NULL DEFAULT 0, settledamount numeric(18,4) NOT NULL DEFAULT 0, remarks varchar(200),
    PRIMARY KEY (firmnumber, transactiondate, clientcode)
);

-- MainReportsService: bllTransactionBook
-- demat requests: status P pending, I in process
CREATE TABLE IF NOT EXISTS dematrequest (requestid serial PRIMARY KEY, firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL,
    scripcode varchar(20) NOT NULL, quantity numeric(18,4) NOT NULL, drfno varchar(30), requestdate date NOT NULL, status varchar(1) NOT NULL DEFAULT 'P');

-- MainReportsService: bllFinanceScreen,bllFinanceDematConfirmation,bllConfirmStatement,bllNotionalProfitLossDer,bllClientBill,bllClientBillZoom
CREATE TABLE IF NOT EXISTS booktypemaster (
    exchangecode varchar(10) NOT NULL, booktypecode varchar(10) NOT NULL, booktypename varchar(100) NOT NULL,
    PRIMARY KEY (exchangecode, booktypecode)
);

-- MainReportsService: bllContractRegister,bllContracts,bllLDClassLibrary
CREATE TABLE IF NOT EXISTS sebimtfshortfall (
    firmnumber varchar(10) NOT NULL, trndate date NOT NULL, marketdate date, clientcode varchar(20) NOT NULL, shortfall numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, trndate, clientcode)
);

-- MainReportsService: BLLTrialBalance,BLLPLPeriodicalBalance,bllJournalRegister,BLLDebitCreditNote,bllSTTAnnexurePrintOut,BLLCourierRegister
-- a group's head: A asset, L liability, I income, E expense
ALTER TABLE accountgroup ADD COLUMN IF NOT EXISTS grouptype varchar(1);
ALTER TABLE ledger ADD COLUMN IF NOT EXISTS productcode integer;
CREATE TABLE IF NOT EXISTS budget (firmnumber varchar(10) NOT NULL, accountcode varchar(20) NOT NULL, budgetmonth date NOT NULL, amount numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, accountcode, budgetmonth));
CREATE TABLE IF NOT EXISTS vouchersignature (firmnumber varchar(10) NOT NULL, voucherno varchar(30) NOT NULL, signature bytea, PRIMARY KEY (firmnumber, voucherno));

-- MainReportsService: bllImportMarginStatement,bllImportDPCDetails,bllClientWiseDPCSummary,bllImportHairCut,bllNotionalProfitLossSummary,BLLDelChk,bllIFSCI
-- delayed payment charges per client and day as the exchange's DPC file gives them
CREATE TABLE IF NOT EXISTS dpcdetail (
    firmnumber varchar(10) NOT NULL, exchangecode varchar(10) NOT NULL, transdate date NOT NULL, clientcode varchar(20) NOT NULL, amount numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, exchangecode, transdate, clientcode)
);
-- a client's yearly rate (%) of delayed payment charges on debit balances
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS dpcrate numeric(9,4) NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS inactivescrip (
    exchangecode varchar(10) NOT NULL, scripcode varchar(20) NOT NULL, scripname varchar(100), PRIMARY KEY (exchangecode, scripcode)
);
CREATE TABLE IF NOT EXISTS pincodemaster (
    pincode integer PRIMARY KEY, city varchar(50), state varchar(50)
);
-- the charge a copy of a report costs, and the copies printed for clients
CREATE TABLE IF NOT EXISTS printingchargemaster (
    firmnumber varchar(10) NOT NULL, reportcode varchar(20) NOT NULL, reportname varchar(100), chargepercopy numeric(18,4) NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, reportcode)
);
CREATE TABLE IF NOT EXISTS printingcharge (
    entryid serial PRIMARY KEY, firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, reportcode varchar(20) NOT NULL,
    printdate date NOT NULL, copies integer NOT NULL, charge numeric(18,4) NOT NULL DEFAULT 0
);

-- MainReportsService: BLLPaymentDetails,bllPaymentDetail,bllCashBankStatement,bllCashBankRegi,bllCashBankLOGreg,bllCashBankChkrMaker
-- a posting's product; a cheque or RTGS payment's export batch (its cash/bank row)
ALTER TABLE ledger ADD COLUMN IF NOT EXISTS paymentbatch integer;

-- MainReportsService: bllSMS,bllSMSDetailReport,bllIVRMaster,bllDigitallySignedReports,bllPrintingcharges,bllPositionSquareOff
ALTER TABLE smscharge ADD COLUMN IF NOT EXISTS mobileno varchar(20), ADD COLUMN IF NOT EXISTS message varchar(500);
-- the journal that charged a printing charge
ALTER TABLE printingcharge ADD COLUMN IF NOT EXISTS voucherno varchar(30);
-- a client's funds on their way to the firm, not yet in the ledger
CREATE TABLE IF NOT EXISTS transitfund (
    firmnumber varchar(10) NOT NULL, funddate date NOT NULL, clientcode varchar(20) NOT NULL, amount numeric(18,4) NOT NULL
);
-- the sales an automatic square-off saved for a day, by the method that proposed them
CREATE TABLE IF NOT EXISTS autosquareoff (
    firmnumber varchar(10) NOT NULL, trandate date NOT NULL, clientcode varchar(20) NOT NULL, scripcode varchar(20) NOT NULL,
    quantity numeric(18,4) NOT NULL, rate numeric(18,4) NOT NULL, brokerage numeric(18,4) NOT NULL DEFAULT 0, method varchar(20)
);

-- MISReportsService
ALTER TABLE auditdatabase ADD COLUMN IF NOT EXISTS firmnumber varchar(10), ADD COLUMN IF NOT EXISTS accountcode varchar(20), ADD COLUMN IF NOT EXISTS voucherno varchar(30),
    ADD COLUMN IF NOT EXISTS voucherdate date, ADD COLUMN IF NOT EXISTS exchangecode varchar(10), ADD COLUMN IF NOT EXISTS booktypecode varchar(10), ADD COLUMN IF NOT EXISTS settlementno integer;

-- MISReportsService
-- a letter (L) or grid (G) layout file saved per report code, name and software type
CREATE TABLE IF NOT EXISTS layoutfile (
    firmnumber varchar(10) NOT NULL, kind varchar(1) NOT NULL, reportcode varchar(50) NOT NULL, reportname varchar(100) NOT NULL,
    softwaretype varchar(10) NOT NULL, filename varchar(200) NOT NULL, layoutdata bytea NOT NULL, saveddate timestamp NOT NULL DEFAULT now(),
    PRIMARY KEY (firmnumber, kind, reportcode, reportname, softwaretype)
);
CREATE TABLE IF NOT EXISTS mailbody (firmnumber varchar(10) NOT NULL, reportcode varchar(50) NOT NULL, body text NOT NULL, PRIMARY KEY (firmnumber, reportcode));
ALTER TABLE auditmenu ADD COLUMN IF NOT EXISTS softwaretype varchar(10) NOT NULL DEFAULT '';

-- MISReportsService
-- batchno: a flush-out payment's batch; drawnaccount: the account a received cheque is drawn on
ALTER TABLE ledger ADD COLUMN IF NOT EXISTS batchno integer, ADD COLUMN IF NOT EXISTS drawnaccount varchar(30);
CREATE TABLE IF NOT EXISTS sebireport (
    firmnumber varchar(10) NOT NULL, transdate date NOT NULL, payindate date, modeofsettle varchar(20), totalclient integer,
    filename varchar(200), voucherdate date, batchno varchar(20), savedby varchar(50), saveddate timestamp NOT NULL DEFAULT now()
);
CREATE TABLE IF NOT EXISTS clienttransfer (
    firmnumber varchar(10) NOT NULL, transdate date NOT NULL, clientcode varchar(20) NOT NULL, fromexchange varchar(10),
    settlementno varchar(20), toexchange varchar(10), amount numeric(18,4) NOT NULL DEFAULT 0
);

-- MISReportsService
-- client risk templates, and the template (with its details and square-off time) each client has
CREATE TABLE IF NOT EXISTS clientrisktemplate (
    firmnumber varchar(10) NOT NULL, riskid integer NOT NULL, templatecode varchar(20) NOT NULL, details varchar(2000), squareofftime varchar(10),
    PRIMARY KEY (firmnumber, riskid), UNIQUE (firmnumber, templatecode)
);
CREATE TABLE IF NOT EXISTS clientriskdetail (
    firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, templatecode varchar(20) NOT NULL, details varchar(2000), squareofftime varchar(10),
    PRIMARY KEY (firmnumber, clientcode)
);
-- a client's sub-family (subgroupmaster), introducer, relationship manager and team leader
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS subgroupcode varchar(20), ADD COLUMN IF NOT EXISTS introducercode varchar(20),
    ADD COLUMN IF NOT EXISTS rmcode varchar(20), ADD COLUMN IF NOT EXISTS teamleadercode varchar(20);
-- the charge an order placed through the dealer (a trade not online) costs, by product ('' any other)
CREATE TABLE IF NOT EXISTS orderassistcharge (
    firmnumber varchar(10) NOT NULL, productcode varchar(20) NOT NULL DEFAULT '', rate numeric(18,4) NOT NULL, PRIMARY KEY (firmnumber, productcode)
);
-- the branches an operator may work on
CREATE TABLE IF NOT EXISTS branchoperator (
    firmnumber varchar(10) NOT NULL, operator varchar(50) NOT NULL, branchcode varchar(20) NOT NULL, PRIMARY KEY (firmnumber, operator, branchcode)
);

-- MISReportsService
CREATE TABLE IF NOT EXISTS exchangeturnover (exchangecode varchar(10) NOT NULL, tradedate date NOT NULL, turnover numeric(18,4) NOT NULL, PRIMARY KEY (exchangecode, tradedate));

-- MISReportsService
CREATE TABLE IF NOT EXISTS hrrtreport (firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, reportdate date NOT NULL, riskcategory varchar(20), remarks varchar(200));

-- MISReportsService
CREATE TABLE IF NOT EXISTS exchangetrade (
    firmnumber varchar(10) NOT NULL, exchangecode varchar(10) NOT NULL, booktypecode varchar(10) NOT NULL, settlementno integer NOT NULL,
    tradedate date NOT NULL, clientcode varchar(20) NOT NULL, scripcode varchar(20) NOT NULL, quantity numeric NOT NULL, rate numeric NOT NULL
);
ALTER TABLE scripmaster ADD COLUMN IF NOT EXISTS listedshares numeric(18,0);

-- MISReportsService
CREATE TABLE IF NOT EXISTS navrate (
    firmnumber varchar(10) NOT NULL, navdate date NOT NULL, schemecode varchar(20) NOT NULL, schemename varchar(100), navrate numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, navdate, schemecode)
);

-- SystemSupportService

-- SystemSupportService, group 1
-- an operator's branch and machine settings (UpdateUserBranchMaster), one row a firm
CREATE TABLE IF NOT EXISTS userbranchmaster (
    operator varchar(50) NOT NULL, firmnumber varchar(10) NOT NULL, accountcodeprefix text, allowldlogin integer, biosvendor text, biosversion text,
    entirebranch integer, branchcode text, computername text, dnsserveripaddress text, fileextension text, floppydriveno text, ipaddress text,
    ipfilter integer, logincreatedby text, macaddress text, mainboardname text, mainboardserialno text, mainboardversion text,
    motherboardmanufacturer text, networkcarddescription text, vpnlogin integer, vpnuser text, biosdate date, cdrompresent integer, dealer integer,
    drivecapacity integer, family integer, introducer integer, largediskspace integer, lddiet integer, logicaldrivecapacity integer, memorysize integer,
    osbuild integer, ostype integer, osversion integer, processorspeed integer, relationshipcode integer, subfamily integer, subho integer,
    teamleader integer, standardversion integer, softwaretype text, string text, string2 text, firmfilter text, brokstring text, email text,
    mobileno text, emailpdf text, whatsapppdf text, dealeraccesscontrol integer, PRIMARY KEY (firmnumber, operator)
);
-- an operator's Ie users with their machine and brokerage code
CREATE TABLE IF NOT EXISTS ieusermaster (
    firmnumber varchar(10) NOT NULL, operator varchar(50) NOT NULL, ieuser varchar(50) NOT NULL, computername varchar(100), ipaddress varchar(50),
    macaddress varchar(50), brokcode varchar(20), allowlogin integer NOT NULL DEFAULT 1, PRIMARY KEY (firmnumber, operator, ieuser)
);
-- the master screens of each software type (BO, DP, ...)
CREATE TABLE IF NOT EXISTS softwaremaster (softwaretype varchar(10) NOT NULL, mastername varchar(100) NOT NULL, PRIMARY KEY (softwaretype, mastername));
-- the operators' log-in sessions on record
CREATE TABLE IF NOT EXISTS loginsession (
    firmnumber varchar(10) NOT NULL, username varchar(50) NOT NULL, computername varchar(100), logintime timestamp NOT NULL DEFAULT now()
);
-- whether the operator may log in on the (sub-)branch
ALTER TABLE branchoperator ADD COLUMN IF NOT EXISTS allowldlogin varchar(1);
-- an option trade's strike price (its rate is the premium)
ALTER TABLE trades ADD COLUMN IF NOT EXISTS strikeprice numeric(18,4);

-- SystemSupportService

-- SystemSupportService: users, groups, profiles and settings
-- user groups: a group's password profile and software type, awaiting approval until approved = 'Y'
CREATE TABLE IF NOT EXISTS usergroup (groupid varchar(20) PRIMARY KEY, groupname varchar(100), profilename varchar(30), softwaretype varchar(10), approved varchar(1) NOT NULL DEFAULT 'N');
-- the menus of a user group
CREATE TABLE IF NOT EXISTS usergroupmenu (groupid varchar(20) NOT NULL, menuname varchar(100) NOT NULL, PRIMARY KEY (groupid, menuname));
-- password profiles (Oracle's profiles) and their limits
CREATE TABLE IF NOT EXISTS passwordprofile (profileid varchar(30) PRIMARY KEY, faillogattempt varchar(20), pwdlifetime varchar(20), pwdreusetime varchar(20), pwdreusemax varchar(20),
    pwdlocktime varchar(20), pwdgracetime varchar(20), approved varchar(1) NOT NULL DEFAULT 'N', minpswlength integer NOT NULL DEFAULT 0, concurrentsession varchar(20));
ALTER TABLE usermaster ADD COLUMN IF NOT EXISTS fullname varchar(100), ADD COLUMN IF NOT EXISTS department varchar(50), ADD COLUMN IF NOT EXISTS passexpired varchar(1) NOT NULL DEFAULT 'N',
    ADD COLUMN IF NOT EXISTS groupid varchar(20), ADD COLUMN IF NOT EXISTS locked varchar(1) NOT NULL DEFAULT 'N', ADD COLUMN IF NOT EXISTS branchcode varchar(20), ADD COLUMN IF NOT EXISTS psid varchar(30),
    ADD COLUMN IF NOT EXISTS emailid varchar(100), ADD COLUMN IF NOT EXISTS loginstatus varchar(10), ADD COLUMN IF NOT EXISTS useridstatus varchar(10), ADD COLUMN IF NOT EXISTS fromdate date,
    ADD COLUMN IF NOT EXISTS todate date, ADD COLUMN IF NOT EXISTS profilename varchar(30), ADD COLUMN IF NOT EXISTS mobile numeric(15), ADD COLUMN IF NOT EXISTS dormant varchar(1),
    ADD COLUMN IF NOT EXISTS dormantdate date, ADD COLUMN IF NOT EXISTS approved varchar(1) NOT NULL DEFAULT 'Y', ADD COLUMN IF NOT EXISTS createddate timestamp NOT NULL DEFAULT now();
-- chat messages between operators
CREATE TABLE IF NOT EXISTS chatmessage (sentat timestamp NOT NULL DEFAULT now(), sender varchar(50) NOT NULL, message text NOT NULL);
-- a firm's system configuration: servers and folders it works with
CREATE TABLE IF NOT EXISTS systemconfigure (firmnumber varchar(10) PRIMARY KEY, serverpath varchar(300), ftppath varchar(300), smtpserver varchar(100), smtpport integer, emailid varchar(100));
-- the client program's settings by software type
CREATE TABLE IF NOT EXISTS appwebconfig (softwaretype integer NOT NULL, configkey varchar(100) NOT NULL, configvalue varchar(500), PRIMARY KEY (softwaretype, configkey));
-- a user screen's change to a database login: A create (or take over one left from an earlier database), E change, D drop, P the caller's own password. Lock 'Y' gives NOLOGIN, p_until
-- the last valid day; dropping or locking ends the login's sessions. A password shorter than its user's profile allows is refused.
-- Logins with superuser or create-role rights are left alone.
CREATE OR REPLACE FUNCTION setuserlogin(p_user text, p_password text, p_lock text, p_until date, p_action text) RETURNS integer
LANGUAGE plpgsql SECURITY DEFINER SET search_path = account, pg_temp AS $$
DECLARE r text := CASE WHEN p_action = 'P' THEN session_user ELSE p_user END;
BEGIN
    IF EXISTS (SELECT 1 FROM pg_roles WHERE rolname = r AND (rolsuper OR rolcreaterole)) OR (p_action <> 'A' AND NOT EXISTS (SELECT 1 FROM usermaster WHERE username = r)) THEN
        RAISE EXCEPTION 'Login % can not be changed here', r;
    END IF;
    IF p_action = 'D' THEN
        PERFORM pg_terminate_backend(pid) FROM pg_stat_activity WHERE usename = r AND pid <> pg_backend_pid();
        IF EXISTS (SELECT 1 FROM pg_roles WHERE rolname = r) THEN EXECUTE format('DROP OWNED BY %I; DROP ROLE %I', r, r); END IF;
        RETURN 1;
    END IF;
    IF coalesce(p_password, '') <> '' AND length(p_password) < (SELECT p.minpswlength FROM usermaster u JOIN passwordprofile p ON p.profileid = u.profilename WHERE u.username = r) THEN
        RAISE EXCEPTION 'Password shorter than the profile of % allows', r;
    END IF;
    IF p_action = 'A' THEN
        IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = r) THEN EXECUTE format('CREATE ROLE %I LOGIN', r); END IF;
        EXECUTE format('GRANT USAGE ON SCHEMA account TO %I; GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA account TO %I;
            GRANT USAGE, SELECT ON ALL SEQUENCES IN SCHEMA account TO %I; GRANT EXECUTE ON ALL FUNCTIONS IN SCHEMA account TO %I', r, r, r, r);
    END IF;
    IF coalesce(p_password, '') <> '' THEN EXECUTE format('ALTER ROLE %I PASSWORD %L', r, p_password); END IF;
    IF p_action <> 'P' THEN
        EXECUTE format('ALTER ROLE %I %s VALID UNTIL %L', r, CASE WHEN p_lock = 'Y' THEN 'NOLOGIN' ELSE 'LOGIN' END, coalesce((p_until + 1)::text, 'infinity'));
        PERFORM pg_terminate_backend(pid) FROM pg_stat_activity WHERE usename = r AND p_lock = 'Y' AND pid <> pg_backend_pid();
    END IF;
    RETURN 1;
END $$;
REVOKE EXECUTE ON FUNCTION setuserlogin(text, text, text, date, text) FROM PUBLIC;

-- SystemSupportService

-- SystemSupportService: menu-level security, operator settings, report mail setup
-- the app roles each login belongs to
CREATE TABLE IF NOT EXISTS userrole (username varchar(50) NOT NULL, rolename varchar(50) NOT NULL, PRIMARY KEY (username, rolename));
ALTER TABLE usermaster ADD COLUMN IF NOT EXISTS isadmin boolean NOT NULL DEFAULT false;
-- the menu/tile hierarchy of each software type
CREATE TABLE IF NOT EXISTS menumaster (softwaretype varchar(10) NOT NULL, menuname varchar(100) NOT NULL, parentmenu varchar(100), istile boolean NOT NULL DEFAULT false,
    sortorder integer NOT NULL DEFAULT 0, PRIMARY KEY (softwaretype, menuname));
-- an app role's rights on menus
CREATE TABLE IF NOT EXISTS rolemenu (rolename varchar(50) NOT NULL, menuname varchar(100) NOT NULL, allowview boolean NOT NULL, allowadd boolean NOT NULL,
    allowedit boolean NOT NULL, allowdelete boolean NOT NULL, PRIMARY KEY (rolename, menuname));
-- a login's theme items (Background, Foreground, Wallpaper, Logo)
CREATE TABLE IF NOT EXISTS usertheme (username varchar(50) NOT NULL, itemname varchar(50) NOT NULL, itemvalue bytea, PRIMARY KEY (username, itemname));
-- an operator's right on each option of an option type, with the option's log-in settings
CREATE TABLE IF NOT EXISTS operatoroption (firmnumber varchar(10) NOT NULL, username varchar(50) NOT NULL, optiontype varchar(20) NOT NULL, optionname varchar(100) NOT NULL,
    allowed boolean NOT NULL DEFAULT true, allowclient integer, allowusr2save integer, regloginno integer, regedno varchar(50), deviceinfo varchar(200),
    PRIMARY KEY (firmnumber, username, optiontype, optionname));
-- an operator's password profile and pro client
CREATE TABLE IF NOT EXISTS operatorprofile (firmnumber varchar(10) NOT NULL, username varchar(50) NOT NULL, profilecode varchar(20), proclientcode varchar(20),
    PRIMARY KEY (firmnumber, username));
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS proaccount boolean NOT NULL DEFAULT false;
ALTER TABLE mailbody ADD COLUMN IF NOT EXISTS reportname varchar(100), ADD COLUMN IF NOT EXISTS subject varchar(200), ADD COLUMN IF NOT EXISTS calledfrom varchar(50);

-- SystemSupportService
-- the exchange files each import option takes (DDMMYYYY in the name stands for the date)
CREATE TABLE IF NOT EXISTS exchangeimport (
    firmnumber varchar(10) NOT NULL, optionname varchar(50) NOT NULL, exchangecode varchar(10) NOT NULL, groupcode varchar(10) NOT NULL,
    groupname varchar(50), filename varchar(200) NOT NULL
);
-- files imported (kind I) and exported (E), with their rows
CREATE TABLE IF NOT EXISTS fileimpexp (
    firmnumber varchar(10) NOT NULL, kind varchar(1) NOT NULL, optionname varchar(50), exchangecode varchar(10), groupcode varchar(10),
    transdate date NOT NULL, filename varchar(200) NOT NULL, rowsread integer NOT NULL DEFAULT 0, loggedat timestamp NOT NULL DEFAULT now()
);
-- illiquid scrips of an exchange from a date
CREATE TABLE IF NOT EXISTS illiquidscrip (exchangecode varchar(10) NOT NULL, scripcode varchar(20) NOT NULL, transdate date NOT NULL, PRIMARY KEY (exchangecode, scripcode, transdate));
-- exposure margin rate (%) of a scrip on a date
CREATE TABLE IF NOT EXISTS exposuremargin (
    firmnumber varchar(10) NOT NULL, exchangecode varchar(10) NOT NULL, transdate date NOT NULL, scripcode varchar(20) NOT NULL, marginrate numeric(9,4) NOT NULL,
    PRIMARY KEY (firmnumber, exchangecode, transdate, scripcode)
);

-- SystemSupportService
-- SystemSupportService imports
-- margins per date: SPAN and VAR per scrip, PC per client
CREATE TABLE IF NOT EXISTS exchmargin (firmnumber varchar(10), margindate date, exchangecode varchar(10), kind varchar(4), code varchar(20), value numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, margindate, exchangecode, kind, code));
ALTER TABLE scripmaster ADD COLUMN IF NOT EXISTS marketlot integer NOT NULL DEFAULT 1;
-- sample import files per option
CREATE TABLE IF NOT EXISTS samplefile (optionname varchar(50), exchangecode varchar(10), filename varchar(200), PRIMARY KEY (optionname, exchangecode, filename));
-- market rates imported, by kind
CREATE TABLE IF NOT EXISTS marketrate (firmnumber varchar(10), kind varchar(50), ratedate date, exchangecode varchar(10), scripcode varchar(20), rate numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, kind, ratedate, exchangecode, scripcode));
-- bank statement formats: delimiter, 1-based columns
CREATE TABLE IF NOT EXISTS bankrecoformat (filetype varchar(20) PRIMARY KEY, countryname varchar(50) NOT NULL, bankname varchar(100), delimiter varchar(1) NOT NULL,
    datecol integer NOT NULL, chequecol integer NOT NULL, amountcol integer NOT NULL, narrationcol integer NOT NULL, dateformat varchar(20) NOT NULL DEFAULT 'dd/MM/yyyy');
-- adhoc amounts (or stock holding values) per client and date
CREATE TABLE IF NOT EXISTS adhocamount (firmnumber varchar(10), optionname varchar(50), adhocdate date, clientcode varchar(20), stockhold boolean, amount numeric(18,4) NOT NULL,
    PRIMARY KEY (firmnumber, optionname, adhocdate, clientcode, stockhold));

-- SystemSupportService

-- SystemSupportService payouts (group 6)
-- an uploaded file's lines (blank ones left out), in order, each split at '|'
CREATE OR REPLACE FUNCTION uploadrows(t text) RETURNS TABLE(n bigint, f text[]) LANGUAGE sql IMMUTABLE AS $$
    SELECT u.n, string_to_array(rtrim(u.l, chr(13)), '|') FROM unnest(string_to_array(coalesce(t, ''), chr(10))) WITH ORDINALITY u(l, n) WHERE trim(u.l) <> '' $$;
-- where a demat row came from: PAYOUT, DIRECT (direct payout), BEN (beneficiary upload), OPENING
ALTER TABLE dematinout ADD COLUMN IF NOT EXISTS source varchar(10);
-- beneficiary file rows kept as invalid, by the option that read them
CREATE TABLE IF NOT EXISTS beninvalid (
    firmnumber varchar(10) NOT NULL, optionname varchar(50), dpid varchar(20), beneficiaryid varchar(20), isin varchar(12), quantity numeric(18,4), remarks varchar(100)
);
-- a depository's POA holding file of a date, by POA id; pledged when the margin pledge file lists it
CREATE TABLE IF NOT EXISTS poastock (
    firmnumber varchar(10) NOT NULL, valuedate date NOT NULL, depository varchar(10), poacode varchar(20), clientcode varchar(20) NOT NULL,
    dpid varchar(20), beneficiaryid varchar(20), isin varchar(12) NOT NULL, quantity numeric(18,4) NOT NULL, pledged boolean NOT NULL DEFAULT false
);

-- SystemSupportService

-- the client margin file's breakup saved by globalmarginsave: a client's margin per exchange on a date
CREATE TABLE IF NOT EXISTS marginbreakup (firmnumber varchar(10) NOT NULL, margindate date NOT NULL, clientcode varchar(20) NOT NULL, exchangecode varchar(10) NOT NULL, amount numeric(18,4) NOT NULL);

-- UtilityService
-- clients trading online; the offline-to-online export sets it
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS onlineclient boolean NOT NULL DEFAULT false;
-- the CTCL software a terminal runs on
ALTER TABLE ctclterminal ADD COLUMN IF NOT EXISTS ctclsoftware integer NOT NULL DEFAULT 1;
-- scrips held in physical form
ALTER TABLE scripmaster ADD COLUMN IF NOT EXISTS physical boolean NOT NULL DEFAULT false;
-- a client's maximum position on an exchange, by quantity or value
CREATE TABLE IF NOT EXISTS maxposlimit (firmnumber varchar(10), clientcode varchar(20), exchangecode varchar(10), valuebased boolean, poslimit numeric(18,2),
    PRIMARY KEY (firmnumber, clientcode, exchangecode));
-- clients' IPO applications
CREATE TABLE IF NOT EXISTS ipoapplication (firmnumber varchar(10), applieddate date, clientcode varchar(20), scripcode varchar(20), quantity numeric(18,4), price numeric(18,4));

-- UtilityService

-- UtilityService group 3
-- a firm's borrowed fund by date
CREATE TABLE IF NOT EXISTS borrowedfund (firmnumber varchar(10), funddate date, amount numeric NOT NULL, PRIMARY KEY (firmnumber, funddate));
-- Finacle response files recorded as imported
CREATE TABLE IF NOT EXISTS finacleresponse (firmnumber varchar(10), filename text, PRIMARY KEY (firmnumber, filename));
-- clients' lien amounts by date, pay-in (I) or pay-out (O)
CREATE TABLE IF NOT EXISTS lienpayinpayout (firmnumber varchar(10), clientcode varchar(20), liendate date, lienamount numeric NOT NULL, paytype varchar(1), PRIMARY KEY (firmnumber, clientcode, liendate));
-- a firm's Rakshak act registration
CREATE TABLE IF NOT EXISTS rakshakact (firmnumber varchar(10) PRIMARY KEY, registrationno text, registrationdate date, remarks text);
-- clients' interest rates (% a year)
CREATE TABLE IF NOT EXISTS interestrate (firmnumber varchar(10), clientcode varchar(20), rate numeric NOT NULL, PRIMARY KEY (firmnumber, clientcode));
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS dormant boolean NOT NULL DEFAULT false, ADD COLUMN IF NOT EXISTS dormantremark text;

-- UtilityService

-- UtilityService ledgers (group 4)
-- clients' debit balances beyond the age limit, saved from the age violation file
CREATE TABLE IF NOT EXISTS ageviolation (firmnumber varchar(10) NOT NULL, savedate date NOT NULL, clientcode varchar(20) NOT NULL, amount numeric(18,4) NOT NULL);
-- the date a scrip was pledged
ALTER TABLE pledgestock ADD COLUMN IF NOT EXISTS pledgedate date NOT NULL DEFAULT current_date;

-- UtilityService
-- a sub-broker's SEBI registration number; none: unregistered
ALTER TABLE remissiermaster ADD COLUMN IF NOT EXISTS sebiregno varchar(30);

-- UtilityService

-- UtilityService print setups
-- pre-printed cheque, bill and contract layouts: each field's print position per setup kind, bank or exchange ('' common) and branch ('' all)
CREATE TABLE IF NOT EXISTS printsetup (
    firmnumber varchar(10) NOT NULL, kind varchar(15) NOT NULL, code varchar(20) NOT NULL, branchcode varchar(20) NOT NULL,
    fieldname varchar(30) NOT NULL, toppos numeric NOT NULL DEFAULT 0, leftpos numeric NOT NULL DEFAULT 0,
    PRIMARY KEY (firmnumber, kind, code, branchcode, fieldname)
);

-- UtilityService

-- UtilityService (group 7)
-- a scrip's licence act, read from the act file
ALTER TABLE scripmaster ADD COLUMN IF NOT EXISTS licenseact varchar(50);
-- the clearing codes of the segregation allocation
CREATE TABLE IF NOT EXISTS clearingcode (firmnumber varchar(10) NOT NULL, cccode varchar(20) NOT NULL, ccname varchar(100), PRIMARY KEY (firmnumber, cccode));
-- a clearing code's segregation allocation response of a date, per client
CREATE TABLE IF NOT EXISTS segallocation (firmnumber varchar(10) NOT NULL, cccode varchar(20) NOT NULL, transdate date NOT NULL, clientcode varchar(20) NOT NULL,
    amount numeric(18,4) NOT NULL, status varchar(20));

-- UtilityService

-- UtilityService (group 8)
-- the issue size of an exchange's scrips, with the file it came from
CREATE TABLE IF NOT EXISTS scripissuesize (exchangecode varchar(10) NOT NULL, scripcode varchar(20) NOT NULL, issuesize numeric(20,2) NOT NULL, filename varchar(200), filesize bigint,
    PRIMARY KEY (exchangecode, scripcode));
-- the FO exchange a contract trades on
ALTER TABLE derivativemaster ADD COLUMN IF NOT EXISTS exchangecode varchar(10);
-- a client's lock or unlock, with the cash/bank receipt, payment and journal dates it holds from
CREATE TABLE IF NOT EXISTS clientlock (firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, locked boolean NOT NULL, receiptdate date, paymentdate date, journaldate date,
    lockdate date NOT NULL DEFAULT current_date, PRIMARY KEY (firmnumber, clientcode));

-- the mail jobs' log (MailFactory.SendEmail): the job, the client's settlement and contract, the sender and body a resend takes
ALTER TABLE emaillog ADD COLUMN IF NOT EXISTS jobname varchar(100), ADD COLUMN IF NOT EXISTS jobtype varchar(30), ADD COLUMN IF NOT EXISTS clientcode varchar(20),
    ADD COLUMN IF NOT EXISTS familycode varchar(20), ADD COLUMN IF NOT EXISTS exchangecode varchar(10), ADD COLUMN IF NOT EXISTS booktypecode varchar(10),
    ADD COLUMN IF NOT EXISTS settlementno bigint, ADD COLUMN IF NOT EXISTS contractno varchar(20), ADD COLUMN IF NOT EXISTS segment varchar(10),
    ADD COLUMN IF NOT EXISTS formatno varchar(20), ADD COLUMN IF NOT EXISTS recipient varchar(100), ADD COLUMN IF NOT EXISTS tradedate date,
    ADD COLUMN IF NOT EXISTS useraction varchar(30), ADD COLUMN IF NOT EXISTS financialyear varchar(9), ADD COLUMN IF NOT EXISTS sender varchar(100),
    ADD COLUMN IF NOT EXISTS body text;

-- ServiceAddon (group 1)
-- the countries a domicile can be
CREATE TABLE IF NOT EXISTS countrymaster (countrycode varchar(10) PRIMARY KEY, countryname varchar(50) NOT NULL);
INSERT INTO countrymaster VALUES ('IN', 'India'), ('UK', 'United Kingdom'), ('US', 'United States') ON CONFLICT DO NOTHING;
-- a client's or family's domicile country for the firm and year
CREATE TABLE IF NOT EXISTS domicilecountry (firmnumber varchar(10) NOT NULL, financialyear varchar(9) NOT NULL, isfamily boolean NOT NULL, code varchar(20) NOT NULL,
    countrycode varchar(10) NOT NULL, PRIMARY KEY (firmnumber, financialyear, isfamily, code));
-- to whom a client's or family's contracts are delivered
CREATE TABLE IF NOT EXISTS rulestodeliver (firmnumber varchar(10) NOT NULL, isfamily boolean NOT NULL, code varchar(20) NOT NULL, deliverto varchar(20) NOT NULL,
    PRIMARY KEY (firmnumber, isfamily, code));
-- the mail jobs: sender, subject, body and time of each, whether a client at a time, a statement job's period
CREATE TABLE IF NOT EXISTS mailjobmaster (firmnumber varchar(10) NOT NULL, financialyear integer NOT NULL, jobname varchar(100) NOT NULL, jobtype varchar(30) NOT NULL,
    sender varchar(100), subject varchar(200), body text, jobtime varchar(5), issingle boolean NOT NULL DEFAULT false, transreportperiod varchar(10), username varchar(50),
    PRIMARY KEY (firmnumber, jobtype, jobname));
-- every save or delete of the three tables above, by operator (the database login)
CREATE TABLE IF NOT EXISTS mailaudit (auditid serial PRIMARY KEY, tablename varchar(30) NOT NULL, firmnumber varchar(10), operator varchar(50) NOT NULL DEFAULT current_user,
    auditdate timestamp NOT NULL DEFAULT now(), action varchar(10) NOT NULL, detail text);
CREATE OR REPLACE FUNCTION mail_audit() RETURNS trigger LANGUAGE plpgsql AS $$
DECLARE r jsonb := to_jsonb(CASE TG_OP WHEN 'DELETE' THEN OLD ELSE NEW END);
BEGIN
    INSERT INTO mailaudit (tablename, firmnumber, action, detail) VALUES (TG_TABLE_NAME, r->>'firmnumber', TG_OP, r::text);
    RETURN NULL;
END $$;
DO $$ DECLARE t text; BEGIN FOREACH t IN ARRAY ARRAY['domicilecountry', 'rulestodeliver', 'mailjobmaster'] LOOP
    EXECUTE format('CREATE OR REPLACE TRIGGER %1$s_audit AFTER INSERT OR UPDATE OR DELETE ON %1$s FOR EACH ROW EXECUTE FUNCTION mail_audit()', t);
END LOOP; END $$;

-- ServiceAddon: a client's contract mails: documents to send (1 yes), contract note format (PDF/HTML), which addresses get them, opt-out, SCB address,
-- subject and body; ukus 1: client, SCB, family get UK-US files
CREATE TABLE IF NOT EXISTS contractmail (firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, contractnote integer NOT NULL DEFAULT 0,
    contractnotepath varchar(10), marginnote integer NOT NULL DEFAULT 0, billmemo integer NOT NULL DEFAULT 0, billing integer NOT NULL DEFAULT 0,
    iscontractemail integer NOT NULL DEFAULT 0, isothercontractemail integer NOT NULL DEFAULT 0, emailaddress2 varchar(300), optout boolean NOT NULL DEFAULT false,
    scbemail varchar(300), mailsubject varchar(200), mailbody text, clientukus integer, scbukus integer, familyukus integer, PRIMARY KEY (firmnumber, clientcode));
-- the US-UK report's exchange groups: each exchange of a group, the group's mail addresses and the job type that sends it
CREATE TABLE IF NOT EXISTS ukusreportgroup (firmnumber varchar(10) NOT NULL, exchangegrpcode varchar(50) NOT NULL, exchangecode varchar(10) NOT NULL,
    emailid varchar(300), jobtype varchar(30), PRIMARY KEY (firmnumber, exchangegrpcode, exchangecode));
-- the operator who entered an order
ALTER TABLE offlineorder ADD COLUMN IF NOT EXISTS operator varchar(50);
-- a client's cc and bcc addresses for its mails, a family's address
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS ccemail varchar(200), ADD COLUMN IF NOT EXISTS bccemail varchar(200);
ALTER TABLE familymaster ADD COLUMN IF NOT EXISTS email varchar(300);
-- the trade's contract note was sent
ALTER TABLE trades ADD COLUMN IF NOT EXISTS contractsent boolean NOT NULL DEFAULT false;
-- an FII format's file options (1: buy/sell, exchange-wise files) and its mail
ALTER TABLE fiiconfformat ADD COLUMN IF NOT EXISTS buysellseparate integer NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS splfmts varchar(20),
    ADD COLUMN IF NOT EXISTS exchangewisefile integer NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS emailid varchar(300), ADD COLUMN IF NOT EXISTS emailsubject varchar(200),
    ADD COLUMN IF NOT EXISTS emailbody text, ADD COLUMN IF NOT EXISTS verticalcontract varchar(1) NOT NULL DEFAULT 'N';
-- ImportService (group 5)
-- the exchange's haircut (%) per scrip and date, from its haircut file
CREATE TABLE IF NOT EXISTS scriphaircut (exchangecode varchar(10) NOT NULL, transdate date NOT NULL, scripcode varchar(20) NOT NULL, haircut numeric(9,4) NOT NULL,
    PRIMARY KEY (exchangecode, transdate, scripcode));
-- clients marked as arbitrage clients (ImportService arbitrage and delivery files)
CREATE TABLE IF NOT EXISTS arbitrageclient (firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, PRIMARY KEY (firmnumber, clientcode));

-- a client's additional margin % on a scrip (iTrade client scrip additional margin)
CREATE TABLE IF NOT EXISTS clientscripaddmargin (firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, scripcode varchar(20) NOT NULL,
    addmargin numeric(9,4) NOT NULL, PRIMARY KEY (firmnumber, clientcode, scripcode));
-- the files the equate scheduler takes for a kind of job (jobfor)
CREATE TABLE IF NOT EXISTS equatejob (jobfor integer NOT NULL, filename varchar(200) NOT NULL, PRIMARY KEY (jobfor, filename));
-- one row a run of a scheduled job (InsertFinishedJobDetails): the job pages' and the equate scheduler's
CREATE TABLE IF NOT EXISTS iequate_schedulertrans (jobname varchar(100) NOT NULL, jobfor integer, exchange varchar(20), filename varchar(200), status varchar(30),
    startdate timestamp NOT NULL DEFAULT now(), starttime varchar(20), remarks text);
-- the SPAN files taken for an exchange
CREATE TABLE IF NOT EXISTS equatespanfile (exchangecode varchar(100) NOT NULL, filename varchar(200) NOT NULL, loaddate timestamp NOT NULL DEFAULT now());

-- AddonService (group 3)
-- a login's own settings and the template it picked
CREATE TABLE IF NOT EXISTS userconfig (username varchar(50) PRIMARY KEY, theme varchar(50), fontname varchar(50), fontsize integer NOT NULL DEFAULT 0, templateid integer);
-- the templates a login may pick
CREATE TABLE IF NOT EXISTS uitemplate (templateid integer PRIMARY KEY, templatename varchar(100) NOT NULL);
-- codes issued to a login: purpose V a verification code or OTP, T a sign-in token; each valid up to a time
CREATE TABLE IF NOT EXISTS usercode (username varchar(50) NOT NULL, purpose varchar(1) NOT NULL, code varchar(100) NOT NULL, validupto timestamp NOT NULL, PRIMARY KEY (username, purpose, code));

-- AddonService (AddonCashBank): a returned cheque receipt (ledger entryid), its return code and the bounce box series it is filed in
CREATE TABLE IF NOT EXISTS chequereturn (firmnumber varchar(10) NOT NULL, entryid integer PRIMARY KEY, returndate date NOT NULL, returncode varchar(10), boxseries varchar(20));
-- a client's contract note signed digitally: by whom and when
CREATE TABLE IF NOT EXISTS digitalcontract (firmnumber varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, contractno integer NOT NULL, tradedate date NOT NULL,
    signedby varchar(50), signedon timestamp, PRIMARY KEY (firmnumber, clientcode, contractno, tradedate));
-- trades: STT charged on a trade (Form 10DB)
ALTER TABLE trades ADD COLUMN IF NOT EXISTS stt numeric(18,4) NOT NULL DEFAULT 0;
-- clientmaster: clients marked for loans against shares
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS lasclient boolean NOT NULL DEFAULT false;
-- the hierarchy master's levels: a code and name under its parent, levelno counted from the top
CREATE TABLE IF NOT EXISTS hierarchymaster (firmnumber varchar(10) NOT NULL, hierarchycode varchar(20) NOT NULL, hierarchyname varchar(100) NOT NULL,
    parentcode varchar(20) NOT NULL DEFAULT '', levelno integer NOT NULL, PRIMARY KEY (firmnumber, hierarchycode));

-- AddonService (group 4)
-- the firm's CTCL mirroring templates
CREATE TABLE IF NOT EXISTS ctcltemplate (templateid serial PRIMARY KEY, firmnumber varchar(10) NOT NULL, templatecode varchar(20) NOT NULL, templatename varchar(100),
    UNIQUE (firmnumber, templatecode));
-- a template's contracts (derivativemaster.internalcode) with the side mirrored
CREATE TABLE IF NOT EXISTS ctcltemplatedet (templateid integer NOT NULL REFERENCES ctcltemplate ON DELETE CASCADE, code varchar(20) NOT NULL, buysell varchar(1) NOT NULL,
    PRIMARY KEY (templateid, code));
-- a contract's series, option type and strike
ALTER TABLE derivativemaster ADD COLUMN IF NOT EXISTS series varchar(10), ADD COLUMN IF NOT EXISTS optiontype varchar(2), ADD COLUMN IF NOT EXISTS strikeprice numeric(18,4);
-- the sides a trade takes
CREATE TABLE IF NOT EXISTS buysellmaster (buysell varchar(1) PRIMARY KEY, description varchar(10) NOT NULL);
INSERT INTO buysellmaster VALUES ('B', 'Buy'), ('S', 'Sell') ON CONFLICT DO NOTHING;
-- kind G: a global offset (a debit in firstexchange set off by a credit in secondexchange through offsetac, in order of preference); kind H: an HRT entry
CREATE TABLE IF NOT EXISTS globaloffset (firmnumber varchar(10) NOT NULL, kind varchar(1) NOT NULL, orderpreference integer NOT NULL, firstexchange varchar(10) NOT NULL,
    secondexchange varchar(10) NOT NULL, offsetac varchar(20), PRIMARY KEY (firmnumber, kind, orderpreference));
-- exchanges' span margin penalties by client and settlement; voucherno: the JV that charged them
CREATE TABLE IF NOT EXISTS spanpenalty (firmnumber varchar(10) NOT NULL, exchangecode varchar(10) NOT NULL, booktypecode varchar(10) NOT NULL, settlementno integer NOT NULL,
    clientcode varchar(20) NOT NULL, amount numeric(18,4) NOT NULL, voucherno varchar(30));

-- AddonService client start-up (group 2)
-- the firm's registered and correspondence addresses
ALTER TABLE multicompany ADD COLUMN IF NOT EXISTS regadd1 varchar(100), ADD COLUMN IF NOT EXISTS regadd2 varchar(100), ADD COLUMN IF NOT EXISTS regadd3 varchar(100),
    ADD COLUMN IF NOT EXISTS corradd1 varchar(100), ADD COLUMN IF NOT EXISTS corradd2 varchar(100), ADD COLUMN IF NOT EXISTS corradd3 varchar(100);
-- the main menu and page id of a menu opened
ALTER TABLE auditmenu ADD COLUMN IF NOT EXISTS mainmenu varchar(100), ADD COLUMN IF NOT EXISTS aspuniqueid integer;
-- an exchange file's name (a format: {0} the date, {1} the settlement) and format; '' keys match any
CREATE TABLE IF NOT EXISTS exchfilename (exchangecode varchar(10), filetype varchar(50), booktypecode varchar(10) DEFAULT '', bankcode varchar(20) DEFAULT '',
    bankformat varchar(50) DEFAULT '', namepattern varchar(200) NOT NULL, fileformat varchar(50), PRIMARY KEY (exchangecode, filetype, booktypecode, bankcode, bankformat));
-- group 1 (LDSifiService): a statement line's account, own code, and the file (type, import date, server path) it came from
ALTER TABLE bankstatement ADD COLUMN IF NOT EXISTS accountno varchar(30), ADD COLUMN IF NOT EXISTS owncode varchar(20), ADD COLUMN IF NOT EXISTS filetype varchar(20),
    ADD COLUMN IF NOT EXISTS importdate date, ADD COLUMN IF NOT EXISTS filename varchar(500);
-- the book type and settlement a closing market rate was imported for
ALTER TABLE marketrate ADD COLUMN IF NOT EXISTS booktypecode varchar(10), ADD COLUMN IF NOT EXISTS settlementno integer;
-- LDSifiService, group 2
-- the segment of an import option's row (getSettlement)
ALTER TABLE exchangeimport ADD COLUMN IF NOT EXISTS operation varchar(10);
-- illiquid scrips: taken for the approved and the collateral scrip lists (1)
ALTER TABLE illiquidscrip ADD COLUMN IF NOT EXISTS approved integer NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS collateral integer NOT NULL DEFAULT 0;
-- STT the exchange charged a client in a settlement (STT files)
CREATE TABLE IF NOT EXISTS exchangestt (firmnumber varchar(10) NOT NULL, exchangecode varchar(10) NOT NULL, booktypecode varchar(10) NOT NULL, settlementno integer NOT NULL,
    transdate date NOT NULL, clientcode varchar(20) NOT NULL, stt numeric(18,4) NOT NULL);
-- a scrip's VaR margin (%) on a date, its haircut and the import's flags (fund, collateral, exchange haircut, T2T, Nifty)
CREATE TABLE IF NOT EXISTS scripvarmargin (firmnumber varchar(10) NOT NULL, exchangecode varchar(10) NOT NULL, transdate date NOT NULL, scripcode varchar(20) NOT NULL,
    varrate numeric(9,4) NOT NULL, haircut numeric(9,4) NOT NULL, mfhaircut integer, colhaircut integer, exchhaircut integer, t2t integer, nifty integer,
    PRIMARY KEY (firmnumber, exchangecode, transdate, scripcode));
-- exchangeimport: a set-up row's provisional flag (the Auto_ imports pick by it) and its CDSL-group check ('F': not a CDSL group)
ALTER TABLE exchangeimport ADD COLUMN IF NOT EXISTS provisional integer NOT NULL DEFAULT 0;
ALTER TABLE exchangeimport ADD COLUMN IF NOT EXISTS cdslgroup varchar(1) NOT NULL DEFAULT 'F';
-- LDSifiService auto imports (group 5): an option's file set-up rows; import_flag 1: the auto job fetches it; sitepath: its folder on the exchange file site
ALTER TABLE exchangeimport ADD COLUMN IF NOT EXISTS import_flag integer NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS sitepath varchar(100);

-- LDSifiService, group 3
-- a commodity position file's rows: a client's position in a scrip on an execution date, by settlement, segment and operation
CREATE TABLE IF NOT EXISTS commodityposition (
    firmnumber varchar(10) NOT NULL, exchangecode varchar(10) NOT NULL, booktypecode varchar(10) NOT NULL, settlementno integer NOT NULL, positiondate date NOT NULL,
    segment varchar(10) NOT NULL, operation varchar(10) NOT NULL, clientcode varchar(20) NOT NULL, scripcode varchar(20) NOT NULL, quantity numeric(18,4) NOT NULL, rate numeric(18,4) NOT NULL
);
-- a firm's licence date: bills dated after it are refused
CREATE TABLE IF NOT EXISTS firmlicence (firmnumber varchar(10) PRIMARY KEY, licencedate date NOT NULL);
-- a firm's saved bill options per exchange and group (book type)
CREATE TABLE IF NOT EXISTS billoption (firmnumber varchar(10) NOT NULL, exchangename varchar(10) NOT NULL, groupcode varchar(10) NOT NULL,
    gencomcontno boolean NOT NULL DEFAULT false, processglobalbilldone boolean NOT NULL DEFAULT false, postingenable boolean NOT NULL DEFAULT true,
    PRIMARY KEY (firmnumber, exchangename, groupcode));

-- a cash equivalent's value date, due date and remarks
ALTER TABLE cashequivalent ADD COLUMN IF NOT EXISTS valuedate date, ADD COLUMN IF NOT EXISTS duedate date, ADD COLUMN IF NOT EXISTS remarks varchar(100);
-- the margin files stored for the equate margin upload, by key
CREATE TABLE IF NOT EXISTS equatemarginfile (filekey varchar(50) PRIMARY KEY, filedata bytea NOT NULL);
CREATE OR REPLACE FUNCTION fn_equate_margin_file(k text) RETURNS bytea LANGUAGE sql STABLE AS $$ SELECT filedata FROM equatemarginfile WHERE filekey = k $$;
-- raw lines of exchange files loaded by the scheduled jobs (spread instruments, scrip masters), by kind
CREATE TABLE IF NOT EXISTS exchangefilerow (kind varchar(10), exchangecode varchar(20), filedate date, filename varchar(200), lineno bigint, line text);
-- NSE positions from NSCCL's position file: a client's net quantity and settlement price per contract on a date
CREATE TABLE IF NOT EXISTS nseposition (firmnumber varchar(10), exchangecode varchar(10), positiondate date, clientcode varchar(20), scripcode varchar(20),
    expirydate date, quantity numeric(18,4) NOT NULL, rate numeric(18,4) NOT NULL);
-- a client's direct trading limit (Live.aspx DirectRequest)
ALTER TABLE clientmaster ADD COLUMN IF NOT EXISTS directlimit numeric(18,2);
-- live schedule runs: the schedule's parameter names, Param2/Param3 and the mail server
CREATE TABLE IF NOT EXISTS liverun (runid serial PRIMARY KEY, firmnumber varchar(10), parameters varchar(300) NOT NULL, param2 varchar(100), param3 varchar(100),
    mailserver varchar(100), rundate timestamp NOT NULL DEFAULT now());
-- a demat row's transfer type for the beneficiary charges (P ben-to-pool, I inter-depository, O off-market) and the journal that charged it
ALTER TABLE dematinout ADD COLUMN IF NOT EXISTS transfertype varchar(1), ADD COLUMN IF NOT EXISTS benvoucher varchar(30);
